/*
 * Holds the current level's blocks, built from a level file by FillArrays.fillBlockArray with the
 * horizontal offset. It forwards Update, Draw and DrawShadows to each block in list order. Callers
 * read or remove blocks by index. IsClear decides whether the level is complete from the goal
 * blocks and the explosion manager's state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace LaserBreaker.Utils
{
    class BlockManage
    {
        List<Block> _blockList = new List<Block>();
        private ExplosionManage _explosionManager;
        private Game _game;


        public BlockManage(Game game, StreamReader file, ExplosionManage explosionManager, Int32 desplazamiento)
        {
            _game = game;
            _explosionManager = explosionManager;            
            _blockList = FillArrays.fillBlockArray(file, game, desplazamiento);
        }

        /// <summary>
        /// Removing a block shifts every later index down by one. getBlockList returns this same
        /// list object, so callers holding it see the change.
        /// </summary>
        public void RemoveBlock(Int32 position)
        {
            _blockList.RemoveAt(position);       
        }

        public List<Block> getBlockList()
        {
            return _blockList;
        }

        public Color getBlockColor(Int32 position)
        {
            return _blockList[position]._blockColor;      
        }

        /// <summary>
        /// With force set, the level counts as clear at once. Otherwise it is not clear while
        /// CanIUseAnotherLife returns false. If that passes, the level is clear only when no block
        /// has _isGoal set, so an empty list counts as clear.
        /// </summary>
        public bool IsClear(bool force)
        {
            bool isClear = true;

            if (force == false)
            {
                if (_explosionManager.CanIUseAnotherLife() == false)
                {
                    return false;
                }

                for (Int32 i = 0; i < _blockList.Count; ++i)
                {
                    if (_blockList[i]._isGoal == true)
                    {
                        isClear = false;
                        break;
                    }
                }

                return isClear;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Removes only the first goal block found. The loop stops there, since RemoveAt shifts the
        /// indices of the remaining blocks.
        /// </summary>
        public void DestroyTarget()
        {
            for (Int32 i = 0; i < _blockList.Count; ++i)
            {
                if (_blockList[i]._isGoal == true)
                {
                    _blockList.RemoveAt(i);
                    break;
                }
            }
        }
        public void Update(GameTime gameTime)
        { 
                for (Int32 i = 0;i<_blockList.Count;++i)
                {
                    _blockList[i].Update(gameTime);                    
                }            
        }

        public void Draw(GameTime gameTime)
        {
            for (Int32 i = 0; i < _blockList.Count; ++i)
            {
                _blockList[i].Draw(gameTime);               
            }
        }

        public void DrawShadows(GameTime gameTime)
        {
            for (Int32 i = 0; i < _blockList.Count; ++i)
            {
                _blockList[i].DrawShadow(gameTime);
            }
        }
    }
}
