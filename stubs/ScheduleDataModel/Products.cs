// Stand-in for the scheduling host's item data: products with their codes, unit conversions, user
// fields and stock on hand, and the production orders of the jobs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScheduleDataModel
{
    public class Product : IProduct
    {
        public string Code { get; set; }
        public string ConfigCode { get; set; } = "";
        public string Code1 { get; set; }
        public string Code2 { get; set; }
        public string Code3 { get; set; }
        public string Code4 { get; set; }
        public string Code5 { get; set; }
        public string GroupCode { get; set; }
        public string ProductionGroup { get; set; }
        // Unit 2 = unit 1 × Numerator_1 / Denominator_1, unit 3 likewise with the second pair.
        public double Numerator_1 { get; set; }
        public double Denominator_1 { get; set; } = 1;
        public double Numerator_2 { get; set; }
        public double Denominator_2 { get; set; } = 1;
        public IInventoryOnhandInfo InventoryOnhandInfo { get; set; } = new InventoryOnhandInfo();
        public IUserDefinedFieldList UserDefinedFields { get; set; } = new UserDefinedFieldList();
    }

    public class InventoryOnhandInfo : IInventoryOnhandInfo
    {
        public double OnhandQuantity;
        /// <summary>Stock reserved per order number.</summary>
        public readonly Dictionary<string, double> Reserved = new Dictionary<string, double>();

        /// <summary>With order control 0 every reservation counts; otherwise only the order's own.</summary>
        public double GetReservedInventoryOnhandQuantity(string orderNo, int orderControl)
        {
            if (orderControl == 0)
                return Reserved.Values.Sum();
            double quantity;
            return Reserved.TryGetValue(orderNo ?? "", out quantity) ? quantity : 0;
        }

        public double GetRemainingFreeInventoryOnhandInfoQuantity()
        {
            return Math.Max(0, OnhandQuantity - Reserved.Values.Sum());
        }
    }

    /// <summary>One user field of a product: a number (the first 8) or a text (the next 8), kept as text.</summary>
    public class UserDefinedField : IUserDefinedField
    {
        public TUserDefinedValueType ValueType { get; set; }
        public string Value { get; set; }
    }

    public class UserDefinedFieldList : ItemList<IUserDefinedField>, IUserDefinedFieldList
    {
        public IUserDefinedField GetUserDefinedField(int index) { return Get(index); }
    }

    public class ProductionOrder : IProductionOrder
    {
        public string Number { get; set; }
        public DateTime DeliveryDate { get; set; }
        public DateTime Clc_DeliveryDate { get; set; }
        public int Priority { get; set; }
    }
}
