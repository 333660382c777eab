/*
 * Evaluates the formulas configured for static-weighing fields against values already in a
 * dictionary and writes each result back under the field's name. CalculateFormula sweeps the
 * pending formulas repeatedly and runs a formula only when none of the names it references is
 * still pending, so one result can feed later formulas. Each expression has its bracketed names
 * replaced by dictionary values and is evaluated by DataTable.Compute in Calculation. The number
 * is then clamped, rounded and snapped to a division value. Failures are logged, not thrown, so
 * the dictionary may be left partly updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 称重信息助手
    /// </summary>
    public class WeightInfoHelper
    {
        #region 计算公式
        /// <summary>
        /// 按照预设的公式，计算获得相关数值
        /// </summary>
        /// <param name="dic">输入项键值对字典(语句中占位符 以[]模式包围，如：[zl]；正运算时，[Net]为关键字且不可变)</param>
        public static void CalculateFormula(Dictionary<string, object> dic)
        {
            // Null or empty input returns at once, before any field definitions are loaded.
            if (dic == null || !dic.Any())
            {
                return;
            }

            try
            {
                //正运算
                bool isPositive = true;
                // Without the flag key the run is positive; with it, any value whose lowercase
                // text differs from SymbolicAbbreviation.Add makes the run negative.
                if (dic.ContainsKey(FieldNames.Name_Flag))
                {
                    if (dic[FieldNames.Name_Flag]?.ToString().ToLower() != SymbolicAbbreviation.Add)
                    {
                        isPositive = false;
                    }
                }

                List<FieldDefinitionEntity> fieldlist = new List<FieldDefinitionEntity>();

                #region //获取设置了公式的【项名】并解析正则公式
                var flist = FieldDefinitionBLL.Instance.GetList(PoundTypes.静态称量);
                foreach (var f in flist)
                {
                    // Only fields that enable formulas and have non-blank formula text take part.
                    if (f.is_UsingFormula && !string.IsNullOrWhiteSpace(f.Formula.Trim()))
                    {
                        fieldlist.Add(f);
                    }
                }
                #endregion
                DataTable dt = new DataTable();
                while (fieldlist.Count > 0)//计算所有的算法公式
                {
                    int removeCount = 0;
                    for (int i = 0; i < fieldlist.Count; i++)
                    {
                        var entity = fieldlist[i];
                        string calStr = entity.Formula.Trim();
                        //获取这一轮处理后的字段名集合
                        var nowdefinenames = fieldlist.Select(n => n.FieldName);

                        #region 解析单个公式
                        // nowdefinenames comes from a lazy Select, so the Intersect test below
                        // sees the list as it stands after earlier removals in this sweep. A
                        // formula that names its own field, or fields that reference each other,
                        // never pass that test.
                        var keys = ExtractFormulaNames(entity.Formula);
                        //判断正负
                        bool isEnabled = true;
                        // Subtraction-limited formulas run only in negative mode and Add-limited
                        // ones only in positive mode; any other limit runs in both. Skipped
                        // formulas are removed for the rest of the call.
                        if (entity.FormulaLimit == SymbolicAbbreviation.Subtraction && isPositive)
                        {
                            isEnabled = false;
                        }
                        else if (entity.FormulaLimit == SymbolicAbbreviation.Add && (!isPositive))
                        {
                            isEnabled = false;
                        }
                        if (!isEnabled)
                        {
                            fieldlist.Remove(entity);
                            removeCount++;
                            // Stepping i back after a removal stops the loop from skipping the
                            // element that shifted into slot i.
                            i--;
                            continue;//判断下一个字段
                        }
                        //无相交说明所有公式涉及的字段已经不需要再处理
                        if (!keys.Intersect(nowdefinenames).Any())
                        {
                            //将设置的公式里的参数全部替换成实际采集数值
                            foreach (var d in keys)
                            {
                                if (dic.ContainsKey(d ?? string.Empty))
                                {
                                    string val = dic[d]?.ToString();
                                    // A blank value leaves the [name] placeholder unchanged, so
                                    // the expression is evaluated with the placeholder still in
                                    // it.
                                    if (!string.IsNullOrWhiteSpace(val))
                                        calStr = calStr?.Replace($"[{d}]", val);
                                }
                                else
                                {
                                    // A missing key sets the expression to null, so Calculation
                                    // returns null and the field is removed without storing a
                                    // value.
                                    calStr = null;
                                    LogHelper.Error($"无法找到{d}的值，此计算公式无法计算:{Json.ToJson(dic, DATAMESTYLE.YMDHMS)}");
                                }
                            }
                            //计算
                            var compueValue = Calculation(dt, calStr);
                            // The formula is removed whether or not it produced a value, so each
                            // formula is tried at most once per call.
                            fieldlist.Remove(entity);
                            removeCount++;
                            i--;

                            #region 数值修约
                            if (compueValue != null)
                            {
                                double name_Value = compueValue.ToDouble();
                                //根据设定的上下限修改数值
                                double? minValue = entity.MinValue?.ToNullableDouble();
                                double? maxValue = entity.MaxValue?.ToNullableDouble();
                                int? Digits;
                                int temp;
                                // If the Digits text is not an integer, no decimal rounding is
                                // applied.
                                if (!int.TryParse(entity.Digits, out temp))
                                {
                                    Digits = null;
                                }
                                else
                                {
                                    Digits = temp;
                                }
                                if (minValue.HasValue && name_Value < minValue.Value)
                                {
                                    name_Value = minValue.Value;
                                }
                                if (maxValue.HasValue && name_Value > maxValue.Value)
                                {
                                    name_Value = maxValue.Value;
                                }
                                //根据设定的小数位数修改数值
                                if (Digits.HasValue)
                                {
                                    // Values 0 to 15 round to that many decimals, using
                                    // Math.Round's default to-even rule for midpoints. Values -1
                                    // to -9 round to tens, hundreds and so on: Digits -2 turns
                                    // 1234.5 into 12.345, which rounds to 12, giving 1200. Other
                                    // values are ignored.
                                    if (Digits.Value >= 0 && Digits.Value <= 15)
                                    {
                                        name_Value = Math.Round(name_Value, Digits.Value);
                                    }
                                    else if (Digits.Value < 0 && Digits.Value > -10)
                                    {
                                        var tt = Math.Pow(10, Math.Abs(Digits.Value));
                                        name_Value = Math.Round(name_Value / tt, 0) * tt;
                                    }
                                }
                                //根据分度值修改数值(以2为分度值 如果数值为5.1则数值为6)
                                if (entity.DivisionValue > 0)
                                {
                                    // Runs after clamping and rounding and moves the value up to
                                    // the next multiple of DivisionValue; e.g. with 2, the value
                                    // 5.1 gives ceil(2.55)=3, times 2 is 6.
                                    name_Value = Math.Ceiling(name_Value / entity.DivisionValue) * entity.DivisionValue;
                                }
                                dic[entity.FieldName] = name_Value;
                            }
                            #endregion
                        }
                        #endregion
                    }
                    //判断没有移除任何公式，说明字段定义里涉及的其他字段没有必要输入，直接退出
                    if (removeCount < 1)
                    {
                        // A sweep that removes nothing means the remaining formulas are waiting on
                        // one another; breaking here stops the while loop from running forever.
                        LogHelper.Error($"\t字段定义的单位内容异常{Json.ToJson(fieldlist, DATAMESTYLE.YMDHMS)}");
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs the message along with the whole dictionary; results computed before the
                // failure stay in it.
                LogHelper.Error($"公式计算异常:{ex.Message}\t {Json.ToJson(dic, DATAMESTYLE.YMDHMS)}");
            }
        }

        /// <summary>
        /// 取出所有成对方括号包围的字符串
        /// </summary>
        /// <param name="search">要搜素的语句</param>
        /// <returns></returns>
        private static IEnumerable<string> ExtractFormulaNames(string search)
        {
            string[] kl = new string[0];
            search = search.Trim();//去除两端空格
            if (!string.IsNullOrWhiteSpace(search))
            {
                // Trimming before the blank check means whitespace-only text returns an empty
                // array without calling ExtractPairSignWords.
                kl = search.ExtractPairSignWords('[', ']');
            }
            return kl;
        }
        /// <summary>
        /// 计算DataTable.Compute方法的表达式相当于Excel公式，但是有限制，得到值
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="instruction">要计算的表达式</param>
        /// <returns>计算结果</returns>        
        private static object Calculation(DataTable dt, string instruction)
        {
            object result = null;
            if (dt != null && !string.IsNullOrWhiteSpace(instruction))
            {
                try
                {
                    // The same column-less DataTable is reused for every formula, so Compute
                    // evaluates the expression on its own. Any exception it throws is swallowed
                    // and reported as null.
                    result = dt.Compute(instruction, null);
                }
                catch
                {
                }
            }
            return result;
        }
        #endregion
    }
}
