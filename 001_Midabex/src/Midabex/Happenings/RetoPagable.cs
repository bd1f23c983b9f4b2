/*
 * Base for challenges won by paying points. The target comes from the description's
 * PuntosAConseguir, each payment adds to the paid total, and reaching the target finishes the
 * challenge as won.
 */
using Midabex.Model;

namespace Midabex.Happenings
{
    public abstract class RetoPagable : RetoExecution
    {
        protected int _paid;
        protected int _target;

        public abstract int MaxToPay();

        protected RetoPagable(GameHappeningDescription description, TimeManagement timeManagenent,
            GameHappeningExecutor executor)
            : base(description, timeManagenent, executor)
        {
            _paid = 0;
            _target = Description.Objetivo.PuntosAConseguir;
        }

        public int Paid
        {
            get { return _paid; }
        }

        public int Target
        {
            get { return _target; }
        }

        public override bool IsPayable()
        {
            return true;
        }

        public virtual void Pay(int puntos)
        {
            _paid += puntos;
            if (_paid >= _target)
            {
                Finish(true);
            }
        }
        
        /// <summary>
        /// Progress fraction: for example, 30 paid of 120 gives 0.25. This is float division, so a
        /// zero target gives NaN or infinity.
        /// </summary>
        public override float GetObjectivePercent()
        {
            return (float) _paid / (float) _target;
        }
    }
}
