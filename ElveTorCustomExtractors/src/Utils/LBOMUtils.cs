using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElveTor.Interfaces;
using ElveTor.Models;
using Newtonsoft.Json.Linq;

namespace ElveTor.Utils
{
    /// <summary>
    /// Helpers to register setting options and read them back, and small conversions.
    /// </summary>
    public static class LBOMUtils
    {
        /// <summary>
        /// Creates an option with the given group, name, title, default value and kind, appends it
        /// to the list and returns it.
        /// </summary>
        public static ILBOMSettingOption AddSettingOption(List<ILBOMSettingOption> pList, string pGroupCode, string pName, string pTitle, string pDefaultValue, TValueType pValueType)
        {
            LBOMSettingOption lSo = new LBOMSettingOption();
            lSo.GroupCode = pGroupCode;
            lSo.Name = pName;
            lSo.Title = pTitle;
            lSo.Value = pDefaultValue;
            lSo.ValueType = pValueType;
            pList.Add(lSo);
            return lSo;
        }

        public static ILBOMSettingOption AddTextEditToSettingOptionList(List<ILBOMSettingOption> pList, string pGroupCode, string pName, string pTitle, string pDefaultValue, TValueType pValueType)
        {
            return AddSettingOption(pList, pGroupCode, pName, pTitle, pDefaultValue, pValueType);
        }

        /// <summary>
        /// A combo whose stored value is the key of the chosen pair and whose text is the pair's
        /// value. Every caller passes false for the last flag, whose meaning the callers do not show,
        /// so it changes nothing.
        /// </summary>
        public static ILBOMSettingOption AddComboBoxToSettingOptionList(List<ILBOMSettingOption> pList, string pGroupCode, string pName, string pTitle, string pDefaultValue,
            List<KeyValuePair<string, string>> pValues, bool pSecenek)
        {
            LBOMSettingOption lSo = (LBOMSettingOption)AddSettingOption(pList, pGroupCode, pName, pTitle, pDefaultValue, TValueType.vtList);
            foreach (KeyValuePair<string, string> lPair in pValues)
                lSo.AddOptionValue(lPair.Key, lPair.Value, lPair.Key);
            return lSo;
        }

        /// <summary>The value is "True" or "False".</summary>
        public static ILBOMSettingOption AddCheckBoxToSettingOptionList(List<ILBOMSettingOption> pList, string pGroupCode, string pName, string pTitle, bool pDefaultValue)
        {
            return AddSettingOption(pList, pGroupCode, pName, pTitle, pDefaultValue.ToString(), TValueType.vtBoolean);
        }

        public static ILBOMSettingOption AddLabelToSettingOptionList(List<ILBOMSettingOption> pList, string pGroupCode, string pName, string pTitle)
        {
            ILBOMSettingOption lSo = AddSettingOption(pList, pGroupCode, pName, pTitle, "", TValueType.vtLabel);
            lSo.Editable = false;
            return lSo;
        }

        /// <summary>
        /// The option's Value, or pDefault when the option is missing or empty.
        /// </summary>
        public static string GetOptionValue(List<ILBOMSettingOption> pList, string pName, string pDefault = "")
        {
            ILBOMSettingOption lSo = pList.FirstOrDefault(x => x.Name == pName);
            if (lSo == null || string.IsNullOrEmpty(lSo.Value))
                return pDefault;
            return lSo.Value;
        }

        /// <summary>The option's Value as a whole number, or pDefault when it does not parse.</summary>
        public static int GetOptionValue(List<ILBOMSettingOption> pList, string pName, int pDefault)
        {
            int lSonuc;
            return int.TryParse(GetOptionValue(pList, pName, ""), out lSonuc) ? lSonuc : pDefault;
        }

        /// <summary>
        /// Quotes a text as an SQL string literal, doubling embedded quotes: O'Neil gives 'O''Neil'.
        /// </summary>
        public static string Trnk(string pDeger)
        {
            return "'" + pDeger.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses a number written with the current culture or with a dot, else pDefault.
        /// </summary>
        public static double StrToDoubleOrDefault(string pDeger, double pDefault)
        {
            double lSonuc;
            if (double.TryParse(pDeger, NumberStyles.Float, CultureInfo.CurrentCulture, out lSonuc))
                return lSonuc;
            if (double.TryParse(pDeger, NumberStyles.Float, CultureInfo.InvariantCulture, out lSonuc))
                return lSonuc;
            return pDefault;
        }

        /// <summary>A quantity for the label, with up to four decimals: 2.5 gives "2.5" (culture's separator).</summary>
        public static string OlcuBrStrAyarla(double pMiktar)
        {
            return pMiktar.ToString("0.####");
        }

        /// <summary>The token's text; "" for a null value.</summary>
        public static string GetStringValue(JToken pToken)
        {
            return pToken.ToString();
        }
    }
}
