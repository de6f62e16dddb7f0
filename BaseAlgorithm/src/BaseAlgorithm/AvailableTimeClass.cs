/*
 * Describes one schedule time slot: its start and end, its length in seconds, its schedule info
 * type, the processor count it uses and the quantity that fits into it. The StartTime and EndTime
 * setters keep TotalSeconds in step and also reset the matching availability date, while the
 * availability dates can later be moved on their own. TotalMilliSeconds is derived from
 * TotalSeconds, and the two SetQuantity methods turn the slot length into a quantity, either from
 * a plain run time or from a continuous-flow cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ScheduleDataModel;

namespace BaseAlgorithm
{
    public class AvailableTimeClass
    {
        private DateTime fStartTime;
        private DateTime fEndTime;
        private DateTime fStartDateForAvailability;
        private DateTime fEndDateForAvailability;
        private bool fUseForAvailability;
        private bool fIsSimultaneously;
        public double TotalSeconds;
        public TScheduleInfoType ScheduleInfoType;
        public double Quantity;
        public double Percentage;
        //This usage property is used for planning the all operation on a machine used simultaneously.
        private double fUsingProcessorCount;
        public bool ContinuedJobScheduleInfo;
        public List<CandidateUsageClass> usedCandidates;
        public AvailableTimeClass mainAvtItem;

        #region Properties

        public DateTime StartTime
        {
            get
            {
                return fStartTime;
            }
            set
            {
                fStartTime = value;
                // Moving the start also moves the availability start to it, which drops any
                // separate value set through StartDateForAvailability.
                fStartDateForAvailability = value;
                // Uses the current end, so setting StartTime before EndTime briefly gives a length
                // against the old end; once both are set, in either order, the value is right.
                TotalSeconds = (fEndTime - value).TotalSeconds;
            }
        }


        public DateTime EndTime
        {
            get
            {
                return fEndTime;
            }
            set
            {
                fEndTime = value;
                fEndDateForAvailability = value;
                TotalSeconds = (value - fStartTime).TotalSeconds;
            }
        }

        /// <summary>
        /// Read-only in effect: the setter discards the value, and the getter converts TotalSeconds
        /// through Utils.ConvertTimeToMilliSecond.
        /// </summary>
        public double TotalMilliSeconds
        {
            get
            {
                return Utils.ConvertTimeToMilliSecond(TotalSeconds, TTimeUnit.tuSecond);
            }
            set
            {
            }
        }

        /// <summary>
        /// Starts equal to StartTime and follows every StartTime set, but can be set apart from it
        /// here.
        /// </summary>
        public DateTime StartDateForAvailability
        {
            get
            {
                return fStartDateForAvailability;
            }
            set
            {
                fStartDateForAvailability = value;
            }
        }

        public DateTime EndDateForAvailability
        {
            get
            {
                return fEndDateForAvailability;
            }
            set
            {
                fEndDateForAvailability = value;
            }
        }

        public bool UseForAvailability
        {
            get
            {
                return fUseForAvailability;
            }
            set
            {
                fUseForAvailability = value;
            }
        }

        public double UsingProcessorCount
        {
            get
            {
                return fUsingProcessorCount;
            }
            set
            {
                fUsingProcessorCount = value;
            }
        }

        public bool IsSimultaneously
        {
            get
            {
                return fIsSimultaneously;
            }
            set
            {
                fIsSimultaneously = value;
            }
        }

        #endregion
        public AvailableTimeClass(DateTime pStartTime, DateTime pEndTime, TScheduleInfoType pScheduleInfoType, double pUsingProcessorCount)
        {
            fStartTime = pStartTime;
            fStartDateForAvailability = pStartTime;//By default
            fEndTime = pEndTime;
            fEndDateForAvailability = pEndTime;//By default
            TotalSeconds = (pEndTime - pStartTime).TotalSeconds;
            ScheduleInfoType = pScheduleInfoType;
            fUseForAvailability = true;
            fUsingProcessorCount = pUsingProcessorCount;
            ContinuedJobScheduleInfo = false;
            usedCandidates = new List<CandidateUsageClass>();
        }

        /// <summary>
        /// Multiplying TotalSeconds by Utility.MSecsPerSec puts the slot in the run time's unit
        /// before dividing, and the result is rounded to Utility.floatingPointDecimal places. For a
        /// 60 s slot, pQuantity 1 and a 2000 ms run time, with Utility.MSecsPerSec at 1000, this
        /// gives 60000 / 2000 = 30. A run time of zero or less leaves Quantity unchanged.
        /// </summary>
        public void SetQuantity(double RunTimeAsMilliSecond, double pQuantity)
        {
            if (RunTimeAsMilliSecond > 0)
                Quantity = Math.Round(TotalSeconds * pQuantity / RunTimeAsMilliSecond * Utility.MSecsPerSec
                                        , Utility.floatingPointDecimal);
        }

        
        /// <summary>
        /// Quantity for a continuous flow. Outside the first part it is the slot length over the
        /// cycle time, with no rounding. In the first part, the first remaining milliseconds run at
        /// the unit run time and the rest at the cycle time, which yields pQuantity - 1 units per
        /// cycle. With a 10000 ms slot, remaining 4000, unit time 2000, cycle 3000 and pQuantity 4:
        /// 4000 / 2000 + 6000 * 3 / 3000 = 2 + 6 = 8.
        /// </summary>
        public void SetQuantity2(
            double CycleTimeAsMilliSecond, double UnitQuantityRunTimeAsMilliSecond, double pQuantity,
            bool forFirstPartOfContinuousFlag, double remaining)
        {
            if (!forFirstPartOfContinuousFlag)
            {
                // Same form as SetQuantity, but it divides by the cycle time and does no rounding.
                Quantity = TotalSeconds*pQuantity/CycleTimeAsMilliSecond*Utility.MSecsPerSec;
                return;
            }
            // A slot no longer than the remaining time, an exact match included, runs wholly at
            // the unit run time; 3000 ms left, a 3000 ms slot and 1000 ms per unit give 3.
            if (TotalMilliSeconds <= remaining)
            {
                Quantity = TotalMilliSeconds/UnitQuantityRunTimeAsMilliSecond;
                return;
            }
            Quantity = remaining / UnitQuantityRunTimeAsMilliSecond + (TotalMilliSeconds - remaining) * (pQuantity - 1) / CycleTimeAsMilliSecond; 
        }
    }
}
