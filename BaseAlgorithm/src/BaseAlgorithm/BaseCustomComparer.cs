/*
 * Orders OperationProdResourceMachineInfo items by a list of sort criteria: the first criterion
 * decides, and each later one only breaks ties left by those before it. The constructor fixes the
 * first criterion and falls back to earliest due date when the list is empty. Compare switches on
 * the current criterion to one of the field comparers and negates the result for descending
 * variants. On a tie it advances criterionIndex, swaps in the next criterion, calls itself and
 * then restores both fields. Due dates compare on production order dates and then up the
 * TopProductJob chain; codes, groups and user fields compare product values, with 0 or an empty
 * string as fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScheduleDataModel;

//Comparer function for schedule algorithm
namespace BaseAlgorithm
{
    public class BaseCustomComparer : IComparer<OperationProdResourceMachineInfo>
    {
        /// <summary>
        /// Held by reference, not copied, so later changes to the caller's list affect later
        /// comparisons.
        /// </summary>
        private List<TAlgorithmSortType> fAlgorithmSortTypeList;
        /// <summary>
        /// The criterion and list position used at the current Compare level; both change during a
        /// tie-break and are put back before Compare returns, so each top-level call starts from
        /// the first criterion.
        /// </summary>
        private TAlgorithmSortType fAlgorithmSortType;
        private int criterionIndex;

        public BaseCustomComparer(List<TAlgorithmSortType> pAlgorithmSortTypeList)
        {
            criterionIndex = 0;
            fAlgorithmSortTypeList = pAlgorithmSortTypeList;
            if (fAlgorithmSortTypeList.Count > criterionIndex)
            {
                fAlgorithmSortType = fAlgorithmSortTypeList.ElementAt(criterionIndex);
            }
            else
            {
                // With no criteria, items sort by earliest due date, and ties stay at 0 because
                // the tie-break needs a second list entry.
                fAlgorithmSortType = TAlgorithmSortType.alEDD;
            }
        }

        public int Compare(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            int result = 0;
            // Each ASC case calls its comparer directly and each DESC case multiplies the same
            // result by -1, so under alLDD an earlier due date gives 1 instead of -1. Item code
            // criteria pass code numbers 1 to 5, while user field N passes index N - 1: fields 1
            // to 8 go to the numeric comparer and fields 9 to 16 to the text comparer.
            switch (fAlgorithmSortType)
            {
                case TAlgorithmSortType.alEDD:
                    result = DueDateComparer(x, y);
                    break;

                case TAlgorithmSortType.alLDD:
                    result = -1*DueDateComparer(x, y);
                    break;

                case TAlgorithmSortType.alMINSETUP:
                    result = SetupTimeComparer(x, y);
                    break;

                case TAlgorithmSortType.alMAXSETUP:
                    result = -1*SetupTimeComparer(x, y);
                    break;

                case TAlgorithmSortType.alSPT:
                    result = ProcessingTimeComparer(x, y);
                    break;

                case TAlgorithmSortType.alLPT:
                    result = -1*ProcessingTimeComparer(x, y);
                    break;

                case TAlgorithmSortType.alPRODORPRIASC:
                    result = ProdOrderPriorityComparer(x, y);
                    break;

                case TAlgorithmSortType.alPRODORPRIDESC:
                    result = -1*ProdOrderPriorityComparer(x, y);
                    break;

                case TAlgorithmSortType.alREMOPASC:
                    result = RemainingOperationCountComparer(x, y);
                    break;

                case TAlgorithmSortType.alREMOPDESC:
                    result = -1*RemainingOperationCountComparer(x, y);
                    break;


                case TAlgorithmSortType.alItemCode1ASC:
                    result = ItemCodeXComparer(x, y, 1);
                    break;

                case TAlgorithmSortType.alItemCode1DESC:
                    result = -1*ItemCodeXComparer(x, y, 1);
                    break;

                case TAlgorithmSortType.alItemCode2ASC:
                    result = ItemCodeXComparer(x, y, 2);
                    break;

                case TAlgorithmSortType.alItemCode2DESC:
                    result = -1*ItemCodeXComparer(x, y, 2);
                    break;

                case TAlgorithmSortType.alItemCode3ASC:
                    result = ItemCodeXComparer(x, y, 3);
                    break;

                case TAlgorithmSortType.alItemCode3DESC:
                    result = -1*ItemCodeXComparer(x, y, 3);
                    break;

                case TAlgorithmSortType.alItemCode4ASC:
                    result = ItemCodeXComparer(x, y, 4);
                    break;

                case TAlgorithmSortType.alItemCode4DESC:
                    result = -1*ItemCodeXComparer(x, y, 4);
                    break;

                case TAlgorithmSortType.alItemCode5ASC:
                    result = ItemCodeXComparer(x, y, 5);
                    break;

                case TAlgorithmSortType.alItemCode5DESC:
                    result = -1*ItemCodeXComparer(x, y, 5);
                    break;


                case TAlgorithmSortType.alItemGroupCodeASC:
                    result = ItemGroupCodeComparer(x, y);
                    break;

                case TAlgorithmSortType.alItemGroupCodeDESC:
                    result = -1*ItemGroupCodeComparer(x, y);
                    break;

                case TAlgorithmSortType.alItemProductGroupASC:
                    result = ItemProductGroupCodeComparer(x, y);
                    break;

                case TAlgorithmSortType.alItemProductGroupDESC:
                    result = -1*ItemProductGroupCodeComparer(x, y);
                    break;


                case TAlgorithmSortType.alItemUserDefField1ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 0);
                    break;

                case TAlgorithmSortType.alItemUserDefField1DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 0);
                    break;

                case TAlgorithmSortType.alItemUserDefField2ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 1);
                    break;

                case TAlgorithmSortType.alItemUserDefField2DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 1);
                    break;

                case TAlgorithmSortType.alItemUserDefField3ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 2);
                    break;

                case TAlgorithmSortType.alItemUserDefField3DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 2);
                    break;

                case TAlgorithmSortType.alItemUserDefField4ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 3);
                    break;

                case TAlgorithmSortType.alItemUserDefField4DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 3);
                    break;

                case TAlgorithmSortType.alItemUserDefField5ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 4);
                    break;

                case TAlgorithmSortType.alItemUserDefField5DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 4);
                    break;

                case TAlgorithmSortType.alItemUserDefField6ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 5);
                    break;

                case TAlgorithmSortType.alItemUserDefField6DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 5);
                    break;

                case TAlgorithmSortType.alItemUserDefField7ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 6);
                    break;

                case TAlgorithmSortType.alItemUserDefField7DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 6);
                    break;

                case TAlgorithmSortType.alItemUserDefField8ASC:
                    result = ItemNumericUserDefFieldXComparer(x, y, 7);
                    break;

                case TAlgorithmSortType.alItemUserDefField8DESC:
                    result = -1*ItemNumericUserDefFieldXComparer(x, y, 7);
                    break;

                case TAlgorithmSortType.alItemUserDefField9ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 8);
                    break;

                case TAlgorithmSortType.alItemUserDefField9DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 8);
                    break;

                case TAlgorithmSortType.alItemUserDefField10ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 9);
                    break;

                case TAlgorithmSortType.alItemUserDefField10DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 9);
                    break;

                case TAlgorithmSortType.alItemUserDefField11ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 10);
                    break;

                case TAlgorithmSortType.alItemUserDefField11DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 10);
                    break;

                case TAlgorithmSortType.alItemUserDefField12ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 11);
                    break;

                case TAlgorithmSortType.alItemUserDefField12DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 11);
                    break;

                case TAlgorithmSortType.alItemUserDefField13ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 12);
                    break;

                case TAlgorithmSortType.alItemUserDefField13DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 12);
                    break;

                case TAlgorithmSortType.alItemUserDefField14ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 13);
                    break;

                case TAlgorithmSortType.alItemUserDefField14DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 13);
                    break;

                case TAlgorithmSortType.alItemUserDefField15ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 14);
                    break;

                case TAlgorithmSortType.alItemUserDefField15DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 14);
                    break;

                case TAlgorithmSortType.alItemUserDefField16ASC:
                    result = ItemAlfaNumericUserDefFieldXComparer(x, y, 15);
                    break;

                case TAlgorithmSortType.alItemUserDefField16DESC:
                    result = -1*ItemAlfaNumericUserDefFieldXComparer(x, y, 15);
                    break;

                // Any criterion without its own case sorts by earliest due date.
                default:
                    result = DueDateComparer(x, y);
                    break;
            }

            // With criteria [alSPT, alEDD] and equal run times, the SPT result is 0, so
            // criterionIndex goes to 1, EDD is swapped in and the recursive call returns the
            // due-date result; SPT and index 0 are then restored. If the last criterion also ties,
            // the items compare equal.
            if (result == 0)
            {
                if (fAlgorithmSortTypeList.Count > criterionIndex + 1)
                {
                    criterionIndex = criterionIndex + 1;
                    TAlgorithmSortType lSavedSortType = fAlgorithmSortType;
                    fAlgorithmSortType = fAlgorithmSortTypeList.ElementAt(criterionIndex);
                    result = Compare(x, y);
                    // Restoring both fields lets the same instance be reused for the next pair;
                    // without it, later comparisons would start at a lower-priority criterion.
                    fAlgorithmSortType = lSavedSortType;
                    criterionIndex = criterionIndex - 1;
                }
                else {
                    result = 0; 
                }
            }
           
            return result;
        }


        /// <summary>
        /// Compares the jobs the operations belong to, so two operations of the same job tie here.
        /// </summary>
        public int DueDateComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            return DueDateComparer(x.Job, y.Job);
        }

        public int DueDateComparer(Job x, Job y)
        {
            // Any of the three Utility flags switches the comparison to Clc_DeliveryDate instead
            // of DeliveryDate; either way the earlier date sorts first and equal dates go on to
            // the top product jobs.
            if (Utility.IsemrindenOncelikOkunsun || Utility.SiparistenOncelikOkunsun ||
                Utility.PlanKayitlarindanOncelikOkunsun)
            {
                if (x.JobItem.ProductionOrder.Clc_DeliveryDate > y.JobItem.ProductionOrder.Clc_DeliveryDate)
                    return 1;
                if (x.JobItem.ProductionOrder.Clc_DeliveryDate < y.JobItem.ProductionOrder.Clc_DeliveryDate)
                    return -1;
                return DueDateComparerOverRefferanceProdOrderNumber(x, y);
            }
            else
            {
                if (x.JobItem.ProductionOrder.DeliveryDate > y.JobItem.ProductionOrder.DeliveryDate)
                    return 1;
                if (x.JobItem.ProductionOrder.DeliveryDate < y.JobItem.ProductionOrder.DeliveryDate)
                    return -1;
                return DueDateComparerOverRefferanceProdOrderNumber(x, y);
            }
        }

        /// <summary>
        /// Breaks a due-date tie by running DueDateComparer on the two TopProductJob values, which
        /// may climb further up the chain; if either job has no top product job, the result is 0.
        /// With equal delivery dates and top product jobs due one day apart, the job whose top
        /// product job is due earlier sorts first.
        /// </summary>
        public int DueDateComparerOverRefferanceProdOrderNumber(Job x, Job y)
        {
            if (x.TopProductJob != null && y.TopProductJob != null)
                return DueDateComparer(x.TopProductJob, y.TopProductJob);
            return 0;
        }

        /// <summary>
        /// A lower setup time in milliseconds sorts first under alMINSETUP.
        /// </summary>
        public int SetupTimeComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            if (x.SetupTimeAsMilliSecond > y.SetupTimeAsMilliSecond)
            {
                return 1;
            }

            if (x.SetupTimeAsMilliSecond < y.SetupTimeAsMilliSecond)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// A lower run time sorts first under alSPT.
        /// </summary>
        public int ProcessingTimeComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            if (x.RunTimeAsMilliSecond > y.RunTimeAsMilliSecond)
            {
                return 1;
            }

            if (x.RunTimeAsMilliSecond < y.RunTimeAsMilliSecond)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// A lower Priority value sorts first under alPRODORPRIASC.
        /// </summary>
        public int ProdOrderPriorityComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            if (x.Job.JobItem.ProductionOrder.Priority > y.Job.JobItem.ProductionOrder.Priority)
            {
                return 1;
            }

            if (x.Job.JobItem.ProductionOrder.Priority < y.Job.JobItem.ProductionOrder.Priority)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Fewer remaining unscheduled operations sort first under alREMOPASC.
        /// </summary>
        private int RemainingOperationCountComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            if (x.Operation.RemainingUnScheduledOperationCount > y.Operation.RemainingUnScheduledOperationCount)
            {
                return 1;
            }

            if (x.Operation.RemainingUnScheduledOperationCount < y.Operation.RemainingUnScheduledOperationCount)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// String.Compare without options is culture-sensitive and places null before any string,
        /// so a missing code sorts ahead of all others in ascending order.
        /// </summary>
        private int ItemCodeXComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y, int pCodeIndex)
        {
            return String.Compare(GetItemCodeXValue(x, pCodeIndex), GetItemCodeXValue(y, pCodeIndex));
        }

        /// <summary>
        /// Indexes 1 to 5 map to Code1 to Code5; any other index gives an empty string, which makes
        /// every item tie on that criterion.
        /// </summary>
        private string GetItemCodeXValue(OperationProdResourceMachineInfo pOprmi, int pIndex)
        {
            switch (pIndex)
            {
                case 1:
                    return pOprmi.Job.Product.Code1;

                case 2:
                    return pOprmi.Job.Product.Code2;

                case 3:
                    return pOprmi.Job.Product.Code3;

                case 4:
                    return pOprmi.Job.Product.Code4;

                case 5:
                    return pOprmi.Job.Product.Code5;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Compares the products' GroupCode under the same String.Compare rules as the item codes.
        /// </summary>
        private int ItemGroupCodeComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            return String.Compare(x.Job.Product.GroupCode, y.Job.Product.GroupCode);
        }

        /// <summary>
        /// Compares ProductionGroup, not GroupCode.
        /// </summary>
        private int ItemProductGroupCodeComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y)
        {
            return String.Compare(x.Job.Product.ProductionGroup, y.Job.Product.ProductionGroup);
        }

        /// <summary>
        /// Values are compared as doubles through Utils.CompareValue, so the fields order
        /// numerically rather than as text.
        /// </summary>
        private int ItemNumericUserDefFieldXComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y, int pFieldIndex)
        {
            return Utils.CompareValue(GetItemNumericUserDefFieldXValue(x, pFieldIndex), GetItemNumericUserDefFieldXValue(y, pFieldIndex));
        }

        /// <summary>
        /// Returns 0 whenever no value can be read: index 8 or above, no field at that index, a
        /// field not typed numeric, or any exception, including Double.Parse failing on the current
        /// culture's format. Such items sort together with items whose field really holds 0.
        /// </summary>
        private double GetItemNumericUserDefFieldXValue(OperationProdResourceMachineInfo pOprmi, int pIndex)
        {
            try
            {
                if (pIndex < 8)
                {
                    IUserDefinedField UserDefinedField = pOprmi.Job.Product.UserDefinedFields.GetUserDefinedField(pIndex);
                    if (UserDefinedField != null)
                    {
                        if (UserDefinedField.ValueType == TUserDefinedValueType.uvtNumeric)
                            return Double.Parse(UserDefinedField.Value);
                    }
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Text fields compare as strings, so "10" sorts before "9".
        /// </summary>
        private int ItemAlfaNumericUserDefFieldXComparer(OperationProdResourceMachineInfo x, OperationProdResourceMachineInfo y, int pFieldIndex)
        {
            return String.Compare(GetItemAlfaNumericUserDefFieldXValue(x, pFieldIndex), GetItemAlfaNumericUserDefFieldXValue(y, pFieldIndex));
        }

        /// <summary>
        /// Counterpart of the numeric reader for indexes 8 and up: it returns an empty string for
        /// lower indexes, a missing field, a field not typed text, or any exception.
        /// </summary>
        private string GetItemAlfaNumericUserDefFieldXValue(OperationProdResourceMachineInfo pOprmi, int pIndex)
        {
            try
            {
                if (pIndex >= 8)
                {
                    IUserDefinedField UserDefinedField = pOprmi.Job.Product.UserDefinedFields.GetUserDefinedField(pIndex);
                    if (UserDefinedField != null)
                    {
                        if (UserDefinedField.ValueType == TUserDefinedValueType.uvtText)
                            return UserDefinedField.Value;
                    }
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
