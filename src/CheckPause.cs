using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    static class CheckPause
    {
        public static void SetPauseStatus()
        {
            //Start en cualquier mando pausa el juego y ese mando manda en la pausa
            if (GameData.PauseEnabled)
            {
                // Every pad is polled on each call; if several press Start in the same frame, the
                // highest index ends up owning the pause.
                for (PlayerIndex id = PlayerIndex.One; id <= PlayerIndex.Four; id++)
                {
                    if (GamePad.GetState(id).Buttons.Start == ButtonState.Pressed)
                    {
                        GameData.isPausePlayer = true;
                        GameData.playerWhoRulesInPause = id;
                    }
                }
            }

            GameData.isPauseGuide = Guide.IsVisible;
            // Pause holds while a pad pause is set or the system Guide is showing; isPausePlayer
            // is not cleared here.
            GameData.isPause = GameData.isPausePlayer || GameData.isPauseGuide;

            //la musica se para con el juego y vuelve al quitar la pausa
            if (GameData.isPause && MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
                // The flag limits Resume to music this method paused, so music stopped elsewhere
                // stays stopped.
                GameData.MediaPlayerPausedByPauseMenu = true;
            }
            else if (!GameData.isPause && GameData.MediaPlayerPausedByPauseMenu)
            {
                MediaPlayer.Resume();
                GameData.MediaPlayerPausedByPauseMenu = false;
            }
        }
    }
}
