using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace LaserBreaker.Utils
{
    class FillArrays
    {
        /// <summary>
        /// Reads a count N, then N block lines "x,y,colour[,mx,my[,info]]", then one target line,
        /// so N+2 lines are consumed. Every position is moved by 100 + desplazamiento in X and by
        /// 100 in Y. For example, "30,40,2" with desplazamiento 0 gives a "br" block at (130,140).
        /// The target is always the last entry.
        /// </summary>
        public static List<Block> fillBlockArray(StreamReader file, Game game, int desplazamiento)
        {
            List<Block> blockInLevelList = new List<Block>();

            int blocksToCreate;
            String block;
            String[] blockInfoArray;
            String textureToLoad;
            Vector2 blockPosition;
            Vector2 blockMovement;
            float blockInfo;
            Block b;

            blocksToCreate = Convert.ToInt32(file.ReadLine());
            for (int i = 0; i < blocksToCreate; i++)
            {
                block = file.ReadLine();

                blockInfoArray = block.Split(',');

                textureToLoad = "";

                blockPosition = new Vector2(Convert.ToInt32(blockInfoArray[0]), Convert.ToInt32(blockInfoArray[1]));
                blockPosition.X += (100 + desplazamiento);
                blockPosition.Y += 100;
                blockInfo = 0;

                // With 5 or 6 fields, fields 3 and 4 give the movement and field 5 gives
                // blockInfo. A missing or non-numeric field 5 is caught and gives 1. Any other
                // field count means no movement and a blockInfo of 0.
                if (blockInfoArray.Length == 5 || blockInfoArray.Length == 6)
                {
                    blockMovement = new Vector2(Convert.ToInt32(blockInfoArray[3]), Convert.ToInt32(blockInfoArray[4]));
                    try
                    {
                        blockInfo = Convert.ToInt32(blockInfoArray[5]);
                    }
                    catch
                    {
                        blockInfo = 1;
                    }
                }
                else
                    blockMovement = Vector2.Zero;

                // Only colour codes 0 to 4 choose a texture; any other code keeps the value set
                // above.
                if (blockInfoArray[2] == "0")
                    textureToLoad = "Textures/Blocks/black";

                else if (blockInfoArray[2] == "1")
                    textureToLoad = "Textures/Blocks/bb";

                else if (blockInfoArray[2] == "2")
                    textureToLoad = "Textures/Blocks/br";

                else if (blockInfoArray[2] == "3")
                    textureToLoad = "Textures/Blocks/bg";

                else if (blockInfoArray[2] == "4")
                    textureToLoad = "Textures/Blocks/by";

                b = new Block(game, textureToLoad, (int)blockPosition.X, (int)blockPosition.Y, blockMovement, false, blockInfo,
                        new Point(5, 12), new Point(90, 25));

                blockInLevelList.Add(b);
            }

            // The target's third field is not read, and its movement is read only when the line
            // has exactly 5 fields. The target passes true where ordinary blocks pass false.
            block = file.ReadLine();
            blockInfoArray = block.Split(',');

            blockPosition = new Vector2(Convert.ToInt32(blockInfoArray[0]), Convert.ToInt32(blockInfoArray[1]));
            blockPosition.X += (100 + desplazamiento);
            blockPosition.Y += 100;

            if (blockInfoArray.Length == 5)
                blockMovement = new Vector2(Convert.ToInt32(blockInfoArray[3]), Convert.ToInt32(blockInfoArray[4]));
            else
                blockMovement = Vector2.Zero;

            b = new Block(game, "Textures/Blocks/target", (int)blockPosition.X, (int)blockPosition.Y, blockMovement, true, 0, 
                new Point(5, 48), new Point(38, 38));

            blockInLevelList.Add(b);

            return blockInLevelList;
        }

        /// <summary>
        /// A desplazamiento of 0 builds the first player's wheels from Lives, or 99 in training;
        /// any other value uses LivesP2. Only the first wheel gets true, true. Zero lives gives an
        /// empty list.
        /// </summary>
        public static List<Wheel> fillWheelArray(Game game, int desplazamiento)
        {
            if (desplazamiento == 0)
            {
                List<Wheel> wheelInLevelList = new List<Wheel>();
                int livesLocal;
                if (GameData.PlayingTraining)
                    livesLocal = 99;
                else
                    livesLocal = GameData.Lives;

                for (int i = 0; i < livesLocal; i++)
                {
                    if (i == 0)
                        wheelInLevelList.Add(new Wheel(game, true, true, desplazamiento));
                    else
                        wheelInLevelList.Add(new Wheel(game, false, false, desplazamiento));
                }
                return wheelInLevelList;
            }
            else
            {
                List<Wheel> wheelInLevelList = new List<Wheel>();

                for (int i = 0; i < GameData.LivesP2; i++)
                {
                    if (i == 0)
                        wheelInLevelList.Add(new Wheel(game, true, true, desplazamiento));
                    else
                        wheelInLevelList.Add(new Wheel(game, false, false, desplazamiento));
                }

                return wheelInLevelList;
            }
        }
    }
}
