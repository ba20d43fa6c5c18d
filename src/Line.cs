using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LaserBreaker
{
    /// <summary>
    /// Holds a line in slope-intercept form, y = m * x + b, built from two points. For (1,3) and
    /// (3,7), m = 4 / 2 = 2 and b = 3 - 2 * 1 = 1. Two points with the same X divide by zero, so
    /// the caller must handle vertical lines, as GetIntersectionPoint does.
    /// </summary>
    class Line
    {
        private float m;    //pendiente
        private float b;    //punto de corte en y

        #region constructor
        /// <summary>
        /// Constructor de la linea
        /// </summary>
        /// <param name="punto1">punto1</param>
        /// <param name="punto2">punto 2</param>
        public Line(Vector2 punto1, Vector2 punto2)
        {
            //encontrar la pendiente de la linea
            m = (punto2.Y - punto1.Y) / (punto2.X - punto1.X);

            //encontrar el punto de corte con el eje Y
            b = punto1.Y - m * punto1.X;
        }
        #endregion constructor


        /// <summary>
        /// GetIntersec points entre dos lineas
        /// </summary>
        /// <param name="line1_point1"> punto1 linea 1</param>
        /// <param name="line1_point2"> punto2 linea 1 </param>
        /// <param name="line2_point1"> punto1 linea 2</param>
        /// <param name="line2_point2"> punto2 linea 2</param>
        /// <returns>The intersection point, or Vector2.Zero if there is no intersection.</returns>
        public static Vector2 GetIntersectionPoint(Vector2 line1_point1, Vector2 line1_point2, Vector2 line2_point1, Vector2 line2_point2)
        {
            // Intersects the two infinite lines, then keeps the result only if it lies inside the
            // bounding box of both segments. Otherwise it returns Vector2.Zero.
            bool line1_vertical = false;
            bool line2_vertical = false;
            Vector2 intersectionPoint = Vector2.Zero;

            //set true si alguna es vertical
            if (line1_point1.X == line1_point2.X) line1_vertical = true;
            // Equal X coordinates mean a vertical line. It has no slope form and must not reach
            // the Line constructor.
            if (line2_point1.X == line2_point2.X) line2_vertical = true;

            // For example, (0,0)-(2,2) gives m1 = 1 and b1 = 0, and (0,2)-(2,0) gives m2 = -1 and
            // b2 = 2. Then x = (0 - 2) / (-1 - 1) = 1 and y = 1. Parallel lines give m1 equal to
            // m2, so x is infinite or NaN. Such a value fails the bounds checks below and becomes
            // Vector2.Zero.
            if (!line1_vertical && !line2_vertical)
            {
                //si ninguna es vertical suma normalmente
                //convierte las lineas a slope form

                //line 1: y = m1 * x + b1;
                Line line1 = new Line(line1_point1, line1_point2);

                //line 2: y = m2 * x + b2;
                Line line2 = new Line(line2_point1, line2_point2);

                //obten el valor de x con el que ambas lineas son poiguales
                //line1 == line2 == y
                //line1 = m1 * x + b1;
                //line2 = m2 * x + b2;
                //m1x + b1 == m2x + b2;
                //m1x - m2x = b2 - b1
                //x (m1 - m2) = (b2 - b1)
                intersectionPoint.X = (line1.b - line2.b) / (line2.m - line1.m);

                //obtener el valor de y conociendo x
                intersectionPoint.Y = line1.m * intersectionPoint.X + line1.b;
            }
            //si la line1 es vertical y la line2 no
            else if (line1_vertical && !line2_vertical)
            {

                //convierte la linea2 a slope form
                Line line2 = new Line(line2_point1, line2_point2);

                //se obtiene x de la linea1
                intersectionPoint.X = line1_point1.X;

                //Y se necesita de la laina2
                intersectionPoint.Y = line2.m * intersectionPoint.X + line2.b;
            }
            //line2 is vertical and line1 is not
            else if (!line1_vertical && line2_vertical)
            {

                //convert line1 a slope form
                Line line1 = new Line(line1_point1, line1_point2);

                //Get x from line2
                intersectionPoint.X = line2_point1.X;

                //Y needs to be calculated
                intersectionPoint.Y = line1.m * intersectionPoint.X + line1.b;
            }
            else if (line1_vertical && line2_vertical)
            {
                intersectionPoint = Vector2.One;
                //both lines are vertical
            }

            //cheecar que se encuentre dentro de los limites

            float minX = Math.Min(line2_point1.X, line2_point2.X);
            // The bounds are inclusive, so a crossing exactly at a segment endpoint is kept.
            float maxX = Math.Max(line2_point1.X, line2_point2.X);
            float minY = Math.Min(line2_point1.Y, line2_point2.Y);
            float maxY = Math.Max(line2_point1.Y, line2_point2.Y);
            //limpiar el retorno si esta out of boundaries

            if (intersectionPoint.X >= minX && intersectionPoint.X <= maxX &&
                intersectionPoint.Y >= minY && intersectionPoint.Y <= maxY)
            {
                //retorna el valor
            }
            else
            {
                intersectionPoint = Vector2.Zero;
            }

            // This repeats the test against the first segment. A point outside either box ends as
            // Vector2.Zero.
            minX = Math.Min(line1_point1.X, line1_point2.X);
            maxX = Math.Max(line1_point1.X, line1_point2.X);
            minY = Math.Min(line1_point1.Y, line1_point2.Y);
            maxY = Math.Max(line1_point1.Y, line1_point2.Y);
            //limpiar el retorno si esta fuera

            if (intersectionPoint.X >= minX && intersectionPoint.X <= maxX &&
                intersectionPoint.Y >= minY && intersectionPoint.Y <= maxY)
            {
                //retorna el valor
            }
            else
            {
                intersectionPoint = Vector2.Zero;
            }

            return intersectionPoint;
        }


        /// <summary>
        /// Determinar si el punto buscado pertence a la linea
        /// </summary>
        /// <param name="punto"> Punto a localizar </param>
        /// <param name="puntoL1"> Primer punto de la recta </param>
        /// <param name="puntoL2"> Segundo punto de la recta </param>
        public void PointBelongsToLine(Vector2 punto, Vector2 puntoL1, Vector2 puntoL2)
        {
            // y = m(x-x1) + y1
            
        }
    }
}
