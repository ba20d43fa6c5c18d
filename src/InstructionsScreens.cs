/*
 * Shows a two-page instructions screen that fades in over a background image, with page one
 * showing wrapped instruction paragraphs and page two showing control labels. The constructor
 * splits the instruction text into paragraphs of lines, counts them and derives one line spacing
 * with getE. Update raises a shared alpha value, and after a one-second wait it reacts to the A
 * button: the first press switches to page two and restarts the fade, and the next press raises
 * _ImFinished. Draw paints whichever page is current, and every text is drawn twice, a grey shadow
 * first and then white, so the white copy lands on top.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LaserBreaker.Utils;

namespace LaserBreaker
{
    class InstructionsScreens
    {
        #region atributos
        /// <summary>
        /// Bounds for the spacing getE returns: a computed spacing above 65 is lowered to 65 and
        /// one below 30 is raised to 30, whatever the text length.
        /// </summary>
        const float MaxInterliniate = 65;
        const float MinInterliniate = 30;
        /// <summary>
        /// Lowest y the paragraph text should reach; getE reduces this field in place to reserve
        /// one extra gap per paragraph.
        /// </summary>
        float MaxY = 580;
        int TotalLines = 0;
        int TotalParagraphs = 0;
        /// <summary>
        /// Vertical step in pixels used by Draw both after each line and after each paragraph.
        /// </summary>
        float e = 0;
        float StartingX = 500;
        float StartingY = 110;
        List<List<string>> Content;

        #region incremento y decremento de alpha value
        /// <summary>
        /// Fade state shared by both pages: the alpha starts at 1 and grows by the increment each
        /// time the delay runs out. It is never capped here, so Draw clamps it to 0..255 on every
        /// use.
        /// </summary>
        int mAlphaValueForBack = 1;
        int mFadeIncrementForBack = 3;
        double mFadeDelayForBack = .035;
        #endregion alpha value incremente & decrement

        private SpriteBatch _sbatch;     //variable para guardar el sprite batch
        private Texture2D _image1;       //primera imagen
        private Texture2D _image2;       //segunda imagen
        private Texture2D _imageToShow;  //imagen a mostrar
        /// <summary>
        /// Set only by an A press on page two; the owner of this screen polls it to leave.
        /// </summary>
        public bool _ImFinished; //banderas para ver si termino el proceso
        private Texture2D _AButton;      //boton a
        private double _elapsed;          //donde se guarda el tiempo transcurrido en milisegundos
        /// <summary>
        /// Stays false until _elapsed passes one second, so a press carried over from the previous
        /// screen or page is ignored.
        /// </summary>
        private bool _PressButtonAllowed; //bandera para comprobar si hay un SegPause y evitar salto de pantallas
        #endregion atributos

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        public InstructionsScreens(Game game)
        {
            // Halts any music that was playing when this screen is built.
            MediaPlayer.Stop();
            _image1 = game.Content.Load<Texture2D>("Screens/INST1D2"); //cargar primera imagen
            _image2 = game.Content.Load<Texture2D>("Screens/INST2D2"); //cargar segunda imagen
            _sbatch = new SpriteBatch(game.GraphicsDevice); //crear sprite batch
            _AButton = game.Content.Load<Texture2D>("Textures/Buttons/button_a");

            _imageToShow = _image1; //asignar primera imagen para mostrar
            _sbatch = new SpriteBatch(game.GraphicsDevice);  //crear sprite batch


            // Each inner list is one paragraph, and its strings are drawn as separate lines by
            // Draw.
            Content = StringUtils.GetParagraphs(IngameTexts.InstructionsGlobal, 40);

            TotalParagraphs = Content.Count;

            // TotalLines ends as the sum of the line counts of all paragraphs, e.g. paragraphs of
            // 4, 3 and 5 lines give 12.
            for (int i = 0; i < TotalParagraphs; i++)
            {
                for (int j = 0; j < Content[i].Count; j++)
                {
                    TotalLines++;
                }
            }

            // StartingY must hold its final value before getE runs, since getE measures the space
            // from it down to MaxY.
            StartingX = 500;
            StartingY = 110;
            e = getE();

            // Puts the fade back to its starting values; the same call restarts the fade when page
            // two opens.
            AlfaValueReset(); //reiniciar valores de alfa
        }

        /// <summary>
        /// reinicia los valores del alfa
        /// </summary>
        private void AlfaValueReset()
        {
            // Alpha 1 makes the page start almost invisible, and the 0.035 s first delay holds it
            // there briefly before the fade starts.
            mAlphaValueForBack = 1;
            mFadeIncrementForBack = 3;
            mFadeDelayForBack = .035;
        }
        #endregion constructor

        #region update
        /// <summary>
        /// actualizar el fade
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //decrement the fade counter
            mFadeDelayForBack -= gameTime.ElapsedGameTime.TotalSeconds;

            //incrementar el tiempo que ha pasado
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            //if the delay has cleared, do the alpha increment
            if (mFadeDelayForBack <= 0)
            {
                //cada 5 miliseg se reliza un incremento + 3
                mFadeDelayForBack = .005;
                // After the first delay the delay is reset to only 0.005 s, so at 60 frames per
                // second every frame clears it and adds 3. Alpha passes 255 after about 85 frames,
                // roughly 1.4 seconds.
                mAlphaValueForBack += mFadeIncrementForBack; //sumar 3 en la opacidad
            }

            // _elapsed is in milliseconds and keeps growing, so once it passes 1000 the flag stays
            // true until a page switch clears it.
            if (_elapsed > 1000) //cada que se transcurra 1 segundos
            {
                _PressButtonAllowed = true; //habilitar el boton a
            }

            //hallar el Estado del joystick
            GamePadState GP = GamePad.GetState(GameData.activePlayer);

            //hallar si oprimi el boton A, y si la bandera de elapsed es correcta
            if (GP.IsButtonDown(Buttons.A) && _PressButtonAllowed)
            {
                //si estamos en la primera pantalla
                if (_imageToShow == _image1)
                {
                    // Restarting the fade makes page two fade in from nearly transparent instead
                    // of appearing at full opacity.
                    AlfaValueReset(); //reiniciar opacidad

                    _imageToShow = _image2; // cambiar a la segunda pantalla

                    //reiniciar las banderas
                    _PressButtonAllowed = false; 
                    // Clearing both the flag and the timer means an A button still held from page
                    // one cannot end page two until another second passes.
                    _elapsed = 0;
                }
                else if (_imageToShow == _image2)
                {
                    // On page two the press only raises the flag; nothing here resets it, so the
                    // owner has to act on it.
                    _ImFinished = true;
                }
            }
        }
        #endregion update

        #region draw
        /// <summary>
        /// Draws the current page image with the fade alpha and then that page's texts, all inside
        /// one Begin/End pair.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            //create a new sprite batch
            _sbatch.Begin();

            //aqui dibujamos las imagenes en rotacion y alpha
            _sbatch.Draw(_imageToShow, Vector2.Zero,
                new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

            //si la imagen a mostrar es la primera
            if (_imageToShow == _image1)
            {
                // Lines start at StartingY and move down by e; after each paragraph one more e is
                // added. For example, with 12 lines in 3 paragraphs and e = 32, text ends about 15
                // × 32 = 480 pixels below the start.
                float currentY = StartingY;

                for (int i = 0; i < TotalParagraphs; i++)
                {
                    for (int j = 0; j < Content[i].Count; j++)
                    {
                        // The grey shadow is drawn 2 pixels up and to the left of the white copy
                        // drawn next. Drawing it first keeps it underneath the white copy.
                        _sbatch.DrawString(GlobalResources.Texts_15p, Content[i][j],
                            new Vector2(StartingX - 2, currentY - 2),
                            new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                        _sbatch.DrawString(GlobalResources.Texts_15p, Content[i][j],
                            new Vector2(StartingX, currentY), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                        currentY += e;
                    }
                    // This extra step is the paragraph gap that getE reserved by subtracting one
                    // spacing per paragraph from MaxY.
                    currentY += e;
                }

                //dibujar el boton A y su descripcion
                _sbatch.Draw(_AButton, 
                    new Rectangle(880, 600, 45, 45),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                // Same shadow then white pattern for the A button caption, with the shadow 2
                // pixels right and down this time.
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.NextPage,
                    new Vector2(947, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.NextPage,
                    new Vector2(945, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            }
            else if (_imageToShow == _image2) //si es la segunda imagen
            {
                #region draw text
                // The title's x is 640 minus half the width Texts_30p measures for
                // IngameTexts.InstructionsC2. The shadow pass is offset by +2 in x and sits at y
                // 52 against 50 for the white pass.
                _sbatch.DrawString(GlobalResources.Texts_30p, "Controls",
                    new Vector2(640 - GlobalResources.Texts_30p.MeasureString(IngameTexts.InstructionsC2).X / 2 + 2, 52),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Pause,
                    new Vector2(682, 162),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Move,
                    new Vector2(192, 277),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Rotate,
                    new Vector2(702, 620),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Yellow,
                    new Vector2(944, 186),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Red,
                    new Vector2(990, 290),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Blue,
                    new Vector2(996, 390),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Green,
                    new Vector2(1007, 485),
                    new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));


                // The white copies come after all shadows, so each white label covers its own
                // shadow and also any neighbouring shadow it overlaps.
                _sbatch.DrawString(GlobalResources.Texts_30p, "Controls",
                    new Vector2(640 - GlobalResources.Texts_30p.MeasureString(IngameTexts.InstructionsC2).X / 2, 50),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));

                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Pause,
                    new Vector2(680, 160),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Move,
                    new Vector2(190, 275),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Rotate,
                    new Vector2(700, 618),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Yellow,
                    new Vector2(942, 184),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Red,
                    new Vector2(988, 288),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Blue,
                    new Vector2(994, 388),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.Instructions2Green, 
                    new Vector2(1005, 483),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                #endregion draw text

                // The A button icon sits in the same 45×45 spot as on page one, but its caption
                // names the start of the game instead of the next page.
                _sbatch.Draw(_AButton,
                    new Rectangle(880, 600, 45, 45),
                    new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartGame,
                    new Vector2(947, 614), new Color((byte)70, (byte)70, (byte)70, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
                _sbatch.DrawString(GlobalResources.Texts_15p, IngameTexts.StartGame,
                    new Vector2(945, 612), new Color((byte)255, (byte)255, (byte)255, (byte)MathHelper.Clamp(mAlphaValueForBack, 0, 255)));
            }

            _sbatch.End(); //terminar de dibujar
        }
        #endregion draw

        /// <summary>
        /// Computes a spacing from the free height per line, lowers MaxY by one such spacing per
        /// paragraph, then recomputes and clamps. Example: 10 lines, 3 paragraphs: (580 − 110) / 10
        /// = 47; MaxY becomes 580 − 141 = 439; (439 − 110) / 10 = 32.9, inside 30..65, so 32.9 is
        /// returned.
        /// </summary>
        private float getE()
        {
            float E = (MaxY - StartingY) / TotalLines; //calcular el espaciado del comineit de parrafo
            // MaxY is a field, so this reduction persists and would compound if getE were called
            // again.
            MaxY -= ( TotalParagraphs * E);
            E = (MaxY - StartingY) / TotalLines; //calcular el espaciado del comineit de parrafo        

            // Clamping happens last, so for very long text the lines can run below MaxY at 30
            // pixels each.
            if (E > MaxInterliniate )
            {
                E = MaxInterliniate;
            }
            if (E < MinInterliniate)
            {
                E = MinInterliniate;
            }

            return E;
        }
    }
}
