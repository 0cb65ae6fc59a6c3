namespace OffsetPath
{
    using System;

    /// <summary>
    /// Vettore 2D (spostamento) con le coordinate X e Y.
    /// </summary>
    public class PuntoIncrementale
    {
        #region Campi pubblici

        /// <summary>
        /// Coordinata x.
        /// </summary>
        public double X;

        /// <summary>
        /// Coordinata y.
        /// </summary>
        public double Y;
        #endregion

        #region Costruttori

        /// <summary>
        /// Crea il vettore nullo (0, 0).
        /// </summary>
        public PuntoIncrementale()
        {
        }

        /// <summary>
        /// Crea una copia di <paramref name="other" />.
        /// </summary>
        /// <param name="other">Vettore da copiare.</param>
        public PuntoIncrementale(PuntoIncrementale other)
        {
            this.X = other.X;
            this.Y = other.Y;
        }

        /// <summary>
        /// Creazione di un vettore a partire da un punto, imposta X come la coordinata x e Y come la coordinata y.
        /// </summary>
        /// <param name="point">Punto.</param>
        public PuntoIncrementale(PuntoDueD point)
        {
            this.X = point.X;
            this.Y = point.Y;
        }

        /// <summary>
        /// Crea un vettore a partire dalle due coordinate x e y.
        /// </summary>
        /// <param name="x">Coordinata x.</param>
        /// <param name="y">Coordinata y.</param>
        public PuntoIncrementale(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Crea un vettore fra due punti.
        /// </summary>
        /// <param name="start">Punto iniziale.</param>
        /// <param name="end">Punto finale.</param>
        public PuntoIncrementale(PuntoDueD start, PuntoDueD end)
        {
            this.X = end.X - start.X;
            this.Y = end.Y - start.Y;
        }
        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Converte il vettore in un versore.
        /// </summary>
        public void Normalize()
        {
            double length = this.Length();
            if (length != 0d)
            {
                this.X /= length;
                this.Y /= length;
            }
        }

        /// <summary>
        /// Restituisce vero se le due coordinate dei vettori sono uguali entro la tolleranza relativa.
        /// </summary>
        /// <param name="other">Vettore da confrontare.</param>
        /// <returns>
        /// Vero se i vettori coincidono entro la tolleranza relativa.
        /// </returns>
        public bool AlmostEquals(PuntoIncrementale other)
        {
            bool sameX;
            if (this.X == 0d)
            {
                sameX = other.X == 0d;
            }
            else
            {
                // The relative tolerance GeometryConstants.RelativeTolerance is used for non-zero
                // values. A zero coordinate must be exactly zero in the other vector.
                sameX = Math.Abs((other.X - this.X) / this.X) < GeometryConstants.RelativeTolerance;
            }

            bool sameY;
            if (this.Y == 0d)
            {
                sameY = other.Y == 0d;
            }
            else
            {
                sameY = Math.Abs((other.Y - this.Y) / this.Y) < GeometryConstants.RelativeTolerance;
            }

            if (sameX)
            {
                return sameY;
            }

            return false;
        }

        /// <summary>
        /// Imposta la lunghezza del vettore a <paramref name="length" />.
        /// </summary>
        /// <param name="length">Lunghezza.</param>
        public void SetLength(double length)
        {
            // The vector is normalised first. A zero vector stays zero, so setting its length has
            // no effect.
            this.Normalize();
            this.X *= length;
            this.Y *= length;
        }

        /// <summary>
        /// Imposta le due coordinate del vettore con le coordinate del punto.
        /// </summary>
        /// <param name="point">Punto.</param>
        public void Set(PuntoDueD point)
        {
            this.X = point.X;
            this.Y = point.Y;
        }

        /// <summary>
        /// Restituisce un nuovo vettore con le coordinate del vettore 2 sottratte a quelle del vettore 1.
        /// </summary>
        /// <param name="first">Vettore 1.</param>
        /// <param name="second">Vettore 2.</param>
        /// <returns>
        /// Il nuovo vettore differenza.
        /// </returns>
        public static PuntoIncrementale Subtract(PuntoIncrementale first, PuntoIncrementale second)
        {
            return new PuntoIncrementale(first.X - second.X, first.Y - second.Y);
        }

        /// <summary>
        /// Imposta le due coordinate del vettore con i due valori.
        /// </summary>
        /// <param name="x">Coordinata x.</param>
        /// <param name="y">Coordinata y.</param>
        public void Set(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Imposta il vettore fra due punti.
        /// </summary>
        /// <param name="start">Punto iniziale.</param>
        /// <param name="end">Punto finale.</param>
        public void SetBetween(PuntoDueD start, PuntoDueD end)
        {
            this.X = end.X - start.X;
            this.Y = end.Y - start.Y;
        }

        /// <summary>
        /// Ruota il vettore di 90° in senso orario.
        /// </summary>
        public void RotateClockwise()
        {
            double oldX = this.X;
            this.X = this.Y;
            this.Y = -oldX;
        }

        /// <summary>
        /// Restituisce il prodotto scalare tra il vettore e <paramref name="other" />.
        /// </summary>
        /// <param name="other">Altro vettore.</param>
        /// <returns>
        /// Il prodotto scalare.
        /// </returns>
        public double Dot(PuntoIncrementale other)
        {
            return this.X * other.X + this.Y * other.Y;
        }

        /// <summary>
        /// Ruota il vettore in senso orario di <paramref name="angle" />.
        /// </summary>
        /// <param name="angle">Angolo di rotazione.</param>
        public void RotateClockwise(double angle)
        {
            // A clockwise turn by angle is done as a counterclockwise turn by GeometryConstants.FullTurn
            // minus angle.
            this.Rotate(GeometryConstants.FullTurn - angle);
        }

        /// <summary>
        /// Restituisce il vettore somma degli altri due.
        /// </summary>
        /// <param name="first">Vettore 1.</param>
        /// <param name="second">Vettore 2.</param>
        /// <returns>
        /// Il nuovo vettore somma.
        /// </returns>
        public static PuntoIncrementale Add(PuntoIncrementale first, PuntoIncrementale second)
        {
            return new PuntoIncrementale(first.X + second.X, first.Y + second.Y);
        }

        /// <summary>
        /// Calcola la lunghezza del vettore.
        /// </summary>
        /// <returns>
        /// La lunghezza del vettore.
        /// </returns>
        public double Length()
        {
            return Math.Sqrt(this.X * this.X + this.Y * this.Y);
        }

        /// <summary>
        /// Restituisce l'angolo di rotazione in senso orario verso <paramref name="other" />.
        /// </summary>
        /// <param name="other">Vettore di riferimento.</param>
        /// <returns>
        /// L'angolo in radianti, da 0 a 2π.
        /// </returns>
        public double AngleTo(PuntoIncrementale other)
        {
            // The result is wrapped into the range from 0 up to GeometryConstants.FullTurn by adding
            // GeometryConstants.FullTurn once when the difference is negative.
            double angle = other.GetAngle() - this.GetAngle();
            if (angle < 0d)
            {
                angle += GeometryConstants.FullTurn;
            }

            return angle;
        }

        /// <summary>
        /// Ruota il vettore in senso antiorario di <paramref name="angle" />.
        /// </summary>
        /// <param name="angle">Angolo rotazione.</param>
        public void Rotate(double angle)
        {
            double oldX = this.X;
            this.X = Math.Cos(angle) * this.X - Math.Sin(angle) * this.Y;
            this.Y = Math.Sin(angle) * oldX + Math.Cos(angle) * this.Y;
        }

        /// <summary>
        /// Inverte il verso del vettore.
        /// </summary>
        public void Negate()
        {
            this.X = -this.X;
            this.Y = -this.Y;
        }

        /// <summary>
        /// Restituisce l'angolo di rotazione in senso antiorario verso <paramref name="other" />.
        /// </summary>
        /// <param name="other">Vettore di riferimento.</param>
        /// <returns>
        /// L'angolo in radianti, 2π meno <see cref="AngleTo" />.
        /// </returns>
        public double CounterClockwiseAngleTo(PuntoIncrementale other)
        {
            // This is the complement of AngleTo within GeometryConstants.FullTurn, giving the angle
            // measured the other way round.
            return GeometryConstants.FullTurn - this.AngleTo(other);
        }

        /// <summary>
        /// Moltiplica ogni coordinata per <paramref name="factor" />.
        /// </summary>
        /// <param name="factor">Fattore moltiplicazione.</param>
        public void Scale(double factor)
        {
            this.X *= factor;
            this.Y *= factor;
        }

        /// <summary>
        /// Ruota il vettore di 90° in senso antiorario.
        /// </summary>
        public void RotateCounterClockwise()
        {
            double oldX = this.X;
            this.X = -this.Y;
            this.Y = oldX;
        }

        /// <summary>
        /// Restituisce l'angolo fra questo vettore e <paramref name="other" />.
        /// </summary>
        /// <param name="other">Vettore di confronto.</param>
        /// <returns>
        /// L'angolo in radianti, da 0 a π; NaN se uno dei vettori è nullo.
        /// </returns>
        public double AngleBetween(PuntoIncrementale other)
        {
            // The cosine is clamped to [-1, 1] so rounding cannot send Acos out of its domain. A
            // zero-length vector still gives NaN.
            double cosine = this.Dot(other) / (this.Length() * other.Length());
            return Math.Acos(Math.Min(Math.Max(cosine, -1d), 1d));
        }

        /// <summary>
        /// Restituisce l'angolo da 0 a 360° a partire dalla coordinata x e dalla coordinata y.
        /// </summary>
        /// <returns>
        /// L'angolo in radianti, misurato in senso orario dall'asse Y positivo.
        /// </returns>
        public double GetAngle()
        {
            // Axis-aligned cases are handled before Atan(X / Y), which would divide by zero when Y
            // is 0.
            if (this.Y == 0d)
            {
                if (this.X > 0d)
                {
                    return GeometryConstants.QuarterTurn;
                }

                return 4.71238898038469;
            }

            if (this.X == 0d)
            {
                if (this.Y > 0d)
                {
                    return 0d;
                }

                return GeometryConstants.HalfTurn;
            }

            // The angle comes from Atan(X / Y), so it is measured from the Y axis. The branches
            // below shift it into the correct quadrant.
            double angle = Math.Atan(this.X / this.Y);
            if (this.Y < 0d)
            {
                return angle + GeometryConstants.HalfTurn;
            }

            if (this.X < 0d)
            {
                angle += GeometryConstants.FullTurn;
            }

            return angle;
        }

        /// <summary>
        /// Copia le coordinate di <paramref name="other" />.
        /// </summary>
        /// <param name="other">Vettore da copiare.</param>
        public void CopyFrom(PuntoIncrementale other)
        {
            this.X = other.X;
            this.Y = other.Y;
        }

        /// <summary>
        /// Restituisce il prodotto vettoriale.
        /// </summary>
        /// <param name="other">Altro vettore.</param>
        /// <returns>
        /// La componente z del prodotto vettoriale: X · other.Y − Y · other.X.
        /// </returns>
        public double Cross(PuntoIncrementale other)
        {
            return this.X * other.Y - this.Y * other.X;
        }
        #endregion
    }
}
