using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LaserBreaker
{
    class BlockBehavior
    {
        /// <summary>
        /// Black is tested first, so a black block returns 1 even against a black laser; white
        /// always returns 2, any other mismatch 3.
        /// </summary>
        public static int GetBehavior(Color _blockColor, Color _laserColor)
        {
            #region standar blocks       
            if (_blockColor == Color.Black) { return 1; } //si es bloque negro
            else if ((_blockColor == _laserColor) || (_blockColor == Color.White)) { return 2; } //si es del mismo color que el laser o si es bloque blanco
            else if ((_blockColor != _laserColor) && (_blockColor != Color.Black)) { return 3; } //si es de distinto color que el laser y no es negro
            else { return 0; }
            #endregion
        }
    }
}
