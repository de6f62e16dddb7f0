/*
 * Holds a start time, an end time and a quantity as plain fields.
 */
using System;
using System.Windows.Forms;
using ScheduleDataModel;

namespace GenelAlgoritma
{
    public class LotValue
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public Double Quantity;
        
    }
}
