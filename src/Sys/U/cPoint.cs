/*
 * Holds a mutable point of three double coordinates, built from three values or copied from
 * another point, with a validation hook that accepts any rule.
 */
namespace Sys.U
{
    public class cPoint
    {
        [A.GUI]
        public double x;
        [A.GUI]
        public double y;
        [A.GUI]
        public double z;
        
        [A.GUI]
        public virtual bool CheckAll(Sys.Enums.EErrRule zeErrRule)
        {
            // Every rule passes here; since the method is virtual, subclasses can override it to
            // add real checks.
            return true;
        }

        #region Konstruktory

        /// <summary>
        /// Konstruktor dokłądny
        /// </summary>
        public cPoint(double zx, double zy, double zz)
        {
            this.x = zx;
            this.y = zy;
            this.z = zz;
        }

        /// <summary>
        /// Konstruktor kopiuj?cy
        /// </summary>
        public cPoint(cPoint zoPoint)
        {
            // Copies the three values into this new object, so later edits to either point don't
            // affect the other; a null argument throws NullReferenceException.
            this.x = zoPoint.x;
            this.y = zoPoint.y;
            this.z = zoPoint.z;
        }
        #endregion Konstruktory
    }
}
