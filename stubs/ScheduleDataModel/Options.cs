// Stand-in for the scheduling host's algorithm-option screen: the options an algorithm declares,
// each holding its current value first and then the choices added to it.
using System;
using System.Linq;

namespace ScheduleDataModel
{
    public class ScheduleOptionValue : IScheduleOptionValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ScheduleOptionValueList : ItemList<IScheduleOptionValue>, IScheduleOptionValueList
    {
        public int ScheduleOptionValueCount { get { return Items.Count; } }
        public IScheduleOptionValue GetScheduleOptionValue(int index) { return Get(index); }
        public void AddScheduleOptionValue(string name, string value, string title)
        {
            Add(new ScheduleOptionValue { Name = name, Value = value });
        }
    }

    public class ScheduleOption : IScheduleOption
    {
        public string Name;
        public TValueType ValueType { get; set; }
        public IScheduleOptionValueList ScheduleOptionValueList { get; set; } = new ScheduleOptionValueList();
    }

    public class ScheduleOptionList : ItemList<IScheduleOption>, IScheduleOptionList
    {
        public int ScheduleOptionCount { get { return Items.Count; } }
        public IScheduleOption GetScheduleOption(int index) { return Get(index); }
        public IScheduleOption GetScheduleOptionByName(string name) { return Items.Cast<ScheduleOption>().FirstOrDefault(x => x.Name == name); }

        /// <summary>
        /// A new option starts with its default as the current value. A name can be declared once.
        /// </summary>
        public void AddScheduleOption(string name, string title, string defaultValue, TValueType valueType)
        {
            if (GetScheduleOptionByName(name) != null)
                throw new InvalidOperationException("'" + name + "' seçeneği zaten tanımlı");
            ScheduleOption option = new ScheduleOption { Name = name, ValueType = valueType };
            option.ScheduleOptionValueList.AddScheduleOptionValue(defaultValue, defaultValue, title);
            Add(option);
        }
    }
}
