/*
 * Converts report parameter data in both directions between the Enterprise ReportParameters model
 * and the CrystalDecisions.Shared ParameterFields model. It also copies Web Intelligence prompt
 * values from one prompt API to another, and writes a report's prompts into its processing
 * properties. The public converters walk whole collections and hand each item to a private
 * per-item converter. The per-item converters turn values to and from text through
 * ParameterValueObjectToString and StringToParameterValueObject. Both directions use the same
 * format constants, so a value written by one can be parsed by the other. The class holds no state
 * besides constants, and its private constructor allows only static use.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

using ADO = BusinessObjects.Enterprise;
using RE = BusinessObjects.ReportEngine;

using CrystalDecisions.Enterprise.Desktop;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Enterprise.Utils
{
    /// <summary>
    /// Provides convenient methods for converting between different objects used in 
    /// version XI that contain information about report parameters.
    /// </summary>
    public sealed class ReportParameterUtility
    {
        /// <summary>
        /// Each format quotes its type name, so the name is emitted as literal text before the
        /// parenthesised parts. For 7 March 2005 at 14:05:09, DATE_FORMAT gives "Date(2005,3,7)"
        /// and DATETIME_FORMAT gives "DateTime(2005,3,7,14,5,9)". M, d, H, m and s are unpadded,
        /// and H is the 24-hour clock.
        /// </summary>
        const string DATE = "Date";
        const string DATE_FORMAT = "'Date'(yyyy,M,d)";
        const string DATETIME = "DateTime";
        const string DATETIME_FORMAT = "'DateTime'(yyyy,M,d,H,m,s)";
        const string TIME = "Time";
        const string TIME_FORMAT = "'Time'(H,m,s)";
        /// <summary>
        /// With a '.' decimal point and an empty group separator, numbers are written and parsed
        /// the same way under any thread culture. For example, 1234.5 always becomes "1234.5" and
        /// never "1.234,5".
        /// </summary>
        const string NEUTRAL_DECIMAL_SEPARATOR = ".";
        const string NEUTRAL_GROUP_SEPARATOR = "";
        const int MAX_STRINGS = 6;

        /// <summary>
        /// A private constructor with no other constructor blocks instances, so the class is used
        /// only through its static members.
        /// </summary>
        private ReportParameterUtility()
        {
        }

        /// <summary>
        /// Retrieves the information stored in the ReportParameters instance
        /// and creates instances in a ParameterFields instance that represent 
        /// the same information.
        /// </summary>
        /// <param name="reportParameters">Report parameters from which to copy information.</param>
        /// <param name="parameterFields">Object to which to copy parameter information.</param>
        [CLSCompliant(false)]
        public static void ConvertReportParametersToParameterFields(
            ReportParameters reportParameters, ParameterFields parameterFields)
        {
            if (reportParameters == null)
            {
                throw new ArgumentNullException("reportParameters");
            }
            if (parameterFields == null)
            {
                throw new ArgumentNullException("parameterFields");
            }

            // The target is emptied first, so afterwards it holds exactly one ParameterField per
            // source parameter, in the same order.
            parameterFields.Clear();

            foreach (ReportParameter reportParameter in reportParameters)
            {
                // Each ReportParameter is disposed as soon as its data has been copied. The
                // ParameterField built from it keeps only copied values, not references to the
                // disposed object.
                using (reportParameter)
                {
                    ParameterField parameterField = new ParameterField();
                    ConvertReportParameterToParameterField(
                        reportParameter, parameterField);
                    parameterFields.Add(parameterField);
                }
            }
        }

        /// <summary>
        /// Retrieves the information stored in a ParameterFields instance
        /// and copies it into a ReportParameters instance.
        /// </summary>
        /// <param name="parameterFields">Contains the information to be copied.</param>
        /// <param name="reportParameters">ReportParameters to update with new information.</param>
        /// <remarks>
        /// Changes will only be copied for ParameterField instances that match a corresponding
        /// ReportParameter by name.  Table of ParameterFields will be ignored.
        /// </remarks>
        [CLSCompliant(false)]
        public static void ConvertParameterFieldsToReportParameters(
            ParameterFields parameterFields, ReportParameters reportParameters)
        {
            if (reportParameters == null)
            {
                throw new ArgumentNullException("reportParameters");
            }
            if (parameterFields == null)
            {
                throw new ArgumentNullException("parameterFields");
            }

            // ReportParameters is indexed from 1 and ParameterFields from 0, hence i and i - 1.
            // Fields are paired by position, not looked up by name. So parameterFields must hold
            // at least as many entries as reportParameters, and in the same order; a pair whose
            // names differ is skipped by the per-item converter.
            for (int i = 1; i <= reportParameters.Count; ++i)
            {
                using (ReportParameter reportParameter = reportParameters[i])
                {
                    ParameterField parameterField = parameterFields[i - 1];

                    ConvertParameterFieldToReportParameter(
                        parameterField, reportParameter);
                }
            }
        }

        /// <summary>
        /// Copies prompt values from the xi prompts to the XI3 prompts passed as part of the
        /// parameters.
        /// </summary>
        public static void CopyWebiPromptValues(
                ADO.Desktop.WebiPrompts srcPrompts,
                RE.IPrompts             destPrompts)
        {
            // The source WebiPrompts collection is one-based, so the loop runs from 1 to Count
            // inclusive. Count is read once, before the loop starts.
            for (int i = 1, cnt = srcPrompts.Count; i <= cnt; ++i)
            {
                ADO.Desktop.WebiPrompt xi_prompt = srcPrompts[i];
                RE.IPrompt xi3_prompt = null;

                try
                {
                    // The destination prompt is found by name, not by position, so the two
                    // collections may list prompts in different orders.
                    xi3_prompt = destPrompts[xi_prompt.Name];

                    ADO.Desktop.PromptValues xi_values = xi_prompt.Values;
                    int cnt_values = xi_values.Count;
                    // The one-based source values are copied into a zero-based string array:
                    // source value j goes to slot j - 1. Each value must be a string, because the
                    // explicit cast throws InvalidCastException for anything else, and that
                    // exception is not caught below.
                    string[] xi3_values = new string[cnt_values];

                    for (int j = 1; j <= cnt_values; ++j)
                    {
                        xi3_values[j - 1] = (string) xi_values[j];
                    }

                    // Any REException thrown while looking up the prompt or entering values is
                    // caught for that prompt only. The loop then moves on, so one failing prompt
                    // does not stop the rest from being copied.
                    xi3_prompt.EnterValues(xi3_values);
                }
                catch (RE.REException)
                {
                    // swallow exceptions
                }
            }
        }

        /// <summary>
        /// Stores the names, current values and data providers of the prompts
        /// in the processing properties of the report.
        /// </summary>
        /// <param name="promptFields">The <see cref="Prompts"/> that contains the prompt.</param>
        public static void PopulateWebiPrompts(RE.IPrompts promptFields, ADO.Desktop.Webi report)
        {
            // Builds this nested property tree under SI_WEBI_PROMPTS: SI_TOTAL, then one bag per
            // prompt keyed "1", "2" and so on. Each prompt bag holds SI_NAME, an SI_VALUES bag and
            // an SI_DATAPROVIDERS bag. Each of those two bags holds its own SI_TOTAL plus
            // one-based numbered entries.
            Properties processing_properties = report.ProcessingInfo.Properties;

            try
            {
                // Any existing SI_WEBI_PROMPTS bag is removed first, so the rebuilt bag holds no
                // leftover entries from an earlier call.
                processing_properties.Delete("SI_WEBI_PROMPTS");
            }
            catch (COMException ex)
            {
                // Only a COMException carrying exactly this ErrorCode is absorbed, and the method
                // then goes on to add the bag. Every other COM error is rethrown and stops the
                // method.
                if (ex.ErrorCode != -2147210697)
                {
                    throw;
                }
            }
            // Passing cePropFlagBag creates the property as a container, and the Properties of
            // that container receive the nested entries below.
            Properties webiPrompts = processing_properties.Add(
                "SI_WEBI_PROMPTS", "", CePropFlags.cePropFlagBag).Properties;

            // SI_TOTAL records how many numbered entries follow. With two prompts, SI_TOTAL is 2
            // and the prompt bags are keyed "1" and "2".
            webiPrompts.Add("SI_TOTAL", promptFields.Count);

            for (int i = 0; i < promptFields.Count; i++)
            {
                RE.IPrompt promptField = promptFields[i];
                // The RE prompt collection is indexed from 0, but the stored keys start at 1, so
                // prompt i is written under key i + 1.
                int index = i + 1; // prompts use a one-based index

                Properties webiPrompt = webiPrompts.Add(
                    index.ToString(),
                    "",
                    CePropFlags.cePropFlagBag).Properties;

                // Set the prompt name
                webiPrompt.Add("SI_NAME", promptField.Name);

                // Get the prompt values

                Properties webiPromptValues = webiPrompt.Add(
                    "SI_VALUES",
                    "",
                    CePropFlags.cePropFlagBag).Properties;

                // All current values of the prompt are stored under keys "1" to "n", and SI_TOTAL
                // holds n. An empty array gives SI_TOTAL 0 and no numbered entries.
                System.Array values = promptField.GetCurrentValues();
                webiPromptValues.Add("SI_TOTAL", values.Length);

                for (int v = 0; v < values.Length; v++)
                {
                    index = v + 1;
                    webiPromptValues.Add(index.ToString(), values.GetValue(v));

                }

                // Get the prompt data sources

                Properties webiPromptDataProviders = webiPrompt.Add(
                    "SI_DATAPROVIDERS",
                    "",
                    CePropFlags.cePropFlagBag).Properties;

                // Each data provider linked to the prompt gets its own bag under the same
                // one-based key scheme. Each bag stores the provider's name and ID.
                RE.IDataProviders dataProviders = promptField.GetDataProviders();
                webiPromptDataProviders.Add("SI_TOTAL", dataProviders.Count);

                for (int dp = 0; dp < dataProviders.Count; dp++)
                {
                    RE.IDataProvider dataProvider = dataProviders[dp];
                    index = dp + 1;

                    Properties webiPromptDataProvider = webiPromptDataProviders.Add(
                        index.ToString(),
                        "",
                        CePropFlags.cePropFlagBag).Properties;

                    webiPromptDataProvider.Add("SI_NAME", dataProvider.Name);
                    webiPromptDataProvider.Add("SI_ID", dataProvider.ID);
                } // -- end for (int dp = 0; ...
            } // -- end for (int i = 0; ...

        } // -- end PopulateWebiPrompts(...)


        // Convenience method to convert a single ReportParameter instance
        // into an instance of ParameterField that represents the same info.
        private static void ConvertReportParameterToParameterField(
            ReportParameter reportParameter, ParameterField parameterField)
        {
            if (reportParameter == null)
            {
                throw new ArgumentNullException("reportParameter");
            }
            if (parameterField == null)
            {
                throw new ArgumentNullException("parameterField");
            }

            // These scalar settings are copied straight across. The setting that allows editing
            // default values is the negation of DisallowEditing.
            parameterField.ParameterFieldName = reportParameter.ParameterName;
            parameterField.PromptText = reportParameter.Prompt;
            parameterField.ReportName = reportParameter.ReportName;
            parameterField.EditMask = reportParameter.EditMask;
            parameterField.HasCurrentValue = reportParameter.IsCurrentValueSet;

            parameterField.EnableAllowMultipleValue = reportParameter.EnableMultipleValues;
            parameterField.EnableNullValue = reportParameter.EnableNullValue;
            parameterField.EnableAllowEditingDefaultValue = !reportParameter.DisallowEditing;

            // A value type not listed here leaves ParameterValueKind unchanged. The same valueType
            // later selects the parsing done by StringToParameterValueObject.
            switch (reportParameter.ValueType)
            {
                case CeReportVariableValueType.idBooleanVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.BooleanParameter;
                    break;

                case CeReportVariableValueType.idNumberVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.NumberParameter;
                    break;

                case CeReportVariableValueType.idDateVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.DateParameter;
                    break;

                case CeReportVariableValueType.idDateTimeVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.DateTimeParameter;
                    break;

                case CeReportVariableValueType.idStringVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.StringParameter;
                    break;

                case CeReportVariableValueType.idCurrencyVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.CurrencyParameter;
                    break;

                case CeReportVariableValueType.idTimeVariableValueType:
                    parameterField.ParameterValueKind = ParameterValueKind.TimeParameter;
                    break;
            }

            // Each converted field is marked as a report parameter, whatever the source
            // parameter's settings are.
            parameterField.ParameterType = ParameterType.ReportParameter;

            // Supporting both discrete and range values gives DiscreteAndRangeValue. If the
            // parameter supports neither, DiscreteOrRangeKind is not assigned.
            if (reportParameter.SupportsDiscreteValues &&
                reportParameter.SupportsRangeValues)
            {
                parameterField.DiscreteOrRangeKind = DiscreteOrRangeKind.DiscreteAndRangeValue;
            }
            else if (reportParameter.SupportsDiscreteValues)
            {
                parameterField.DiscreteOrRangeKind = DiscreteOrRangeKind.DiscreteValue;
            }
            else if (reportParameter.SupportsRangeValues)
            {
                parameterField.DiscreteOrRangeKind = DiscreteOrRangeKind.RangeValue;
            }

            // The minimum and maximum are copied only when a range limit is enabled. Otherwise the
            // target's limits are left untouched.
            if (reportParameter.EnableRangeLimit)
            {
                parameterField.MinimumValue = reportParameter.MinimumValue;
                parameterField.MaximumValue = reportParameter.MaximumValue;
            }

            // The sort method is assigned only when description sorting is enabled; otherwise it
            // is left as it was. The display type below, by contrast, is always assigned one of
            // two values.
            if (reportParameter.EnableSortBasedOnDesc)
            {
                parameterField.DefaultValueSortMethod = DefaultValueSortMethod.BasedOnDescription;
            }

            parameterField.DefaultValueDisplayType = reportParameter.EnableShowDescriptionOnly ?
                DefaultValueDisplayType.Description : DefaultValueDisplayType.DescriptionAndValue;

            // Current and default values go through the same helper. Each values collection is
            // disposed once its contents have been copied.
            using (ReportParameterValues currentValues = reportParameter.CurrentValues)
            {
                SetReportParameterValuesToParameterField(currentValues,
                    parameterField.CurrentValues, reportParameter.ValueType);
            }
            using (ReportParameterValues defaultValues = reportParameter.DefaultValues)
            {
                SetReportParameterValuesToParameterField(defaultValues,
                    parameterField.DefaultValues, reportParameter.ValueType);
            }
        }

        // Convenience method to convert an instance of ReportParameterValues into
        // an instance of ParameterValues, using the lowest common denominator ValueType.
        private static void SetReportParameterValuesToParameterField(
            ReportParameterValues reportParamValues,
            ParameterValues parameterFieldValues,
            CeReportVariableValueType valueType)
        {
            if (reportParamValues == null)
            {
                throw new ArgumentNullException("reportParamValues");
            }
            if (parameterFieldValues == null)
            {
                throw new ArgumentNullException("parameterFieldValues");
            }

            // The target values are cleared, so they end up matching the source exactly and are
            // never appended to earlier contents.
            parameterFieldValues.Clear();

            foreach (ReportParameterValue reportParamValue in reportParamValues)
            {
                using (reportParamValue)
                {
                    // A single value is tested before a range value, and a null single value
                    // becomes a discrete value of null. A value that is neither single nor range
                    // is kept only when it is null. Any other value is dropped.
                    if (reportParamValue.IsSingleValue)
                    {
                        ParameterDiscreteValue parameterFieldValue = new ParameterDiscreteValue();
                        if (reportParamValue.IsNull)
                        {
                            parameterFieldValue.Value = null;
                        }
                        else
                        {
                            ReportParameterSingleValue reportParamSingleValue =
                                (ReportParameterSingleValue) reportParamValue;

                            parameterFieldValue.Value = StringToParameterValueObject(
                                reportParamSingleValue.Value, valueType);
                        }
                        parameterFieldValues.Add(parameterFieldValue);
                    }
                    else if (reportParamValue.IsRangeValue)
                    {
                        // The cast to the range type is valid because IsRangeValue has just been
                        // tested.
                        ReportParameterRangeValue reportParamRangeValue =
                            (ReportParameterRangeValue) reportParamValue;

                        ParameterRangeValue parameterFieldRangeValue = new ParameterRangeValue();

                        // For the lower bound, the bound is exclusive if it exists but is not
                        // included, and NoBound if it is absent, whatever IncludesLowerBound says.
                        // Otherwise it is inclusive. For example, HasNoLowerBound false and
                        // IncludesLowerBound true gives BoundInclusive. Every combination of the
                        // two flags is assigned a value.
                        if (!reportParamRangeValue.HasNoLowerBound &&
                            !reportParamRangeValue.IncludesLowerBound)
                        {
                            parameterFieldRangeValue.LowerBoundType = RangeBoundType.BoundExclusive;
                        }
                        else if (reportParamRangeValue.HasNoLowerBound)
                        {
                            parameterFieldRangeValue.LowerBoundType = RangeBoundType.NoBound;
                        }
                        else if (reportParamRangeValue.IncludesLowerBound)
                        {
                            parameterFieldRangeValue.LowerBoundType = RangeBoundType.BoundInclusive;
                        }

                        // The upper bound follows the same three-way rule as the lower bound,
                        // using the upper-bound flags.
                        if (!reportParamRangeValue.HasNoUpperBound &&
                            !reportParamRangeValue.IncludesUpperBound)
                        {
                            parameterFieldRangeValue.UpperBoundType = RangeBoundType.BoundExclusive;
                        }
                        else if (reportParamRangeValue.HasNoUpperBound)
                        {
                            parameterFieldRangeValue.UpperBoundType = RangeBoundType.NoBound;
                        }
                        else if (reportParamRangeValue.IncludesUpperBound)
                        {
                            parameterFieldRangeValue.UpperBoundType = RangeBoundType.BoundInclusive;
                        }

                        // FromValue is read and parsed only when a lower bound exists. An
                        // unbounded side gets a null start value, so its stored string is never
                        // parsed.
                        if (parameterFieldRangeValue.LowerBoundType != RangeBoundType.NoBound)
                        {
                            using (ReportParameterSingleValue fromValue =
                                   reportParamRangeValue.FromValue)
                            {
                                parameterFieldRangeValue.StartValue =
                                    StringToParameterValueObject(fromValue.Value, valueType);
                            }
                        }
                        else
                        {
                            parameterFieldRangeValue.StartValue = null;
                        }

                        // The end value follows the same rule: it is parsed only for a bounded
                        // upper side and is null otherwise.
                        if (parameterFieldRangeValue.UpperBoundType != RangeBoundType.NoBound)
                        {
                            using (ReportParameterSingleValue toValue =
                                   reportParamRangeValue.ToValue)
                            {
                                parameterFieldRangeValue.EndValue =
                                    StringToParameterValueObject(toValue.Value, valueType);
                            }
                        }
                        else
                        {
                            parameterFieldRangeValue.EndValue = null;
                        }

                        parameterFieldValues.Add(parameterFieldRangeValue);
                    }
                    else if (reportParamValue.IsNull)
                    {
                        // A null value that is neither single nor range still becomes a discrete
                        // entry, so the count of null entries is kept.
                        ParameterDiscreteValue parameterFieldValue = new ParameterDiscreteValue();
                        parameterFieldValue.Value = null;
                        parameterFieldValues.Add(parameterFieldValue);
                    }
                }
            }
        }

        // Convenience method to convert a single ParameterField instance
        // into the corresponding ReportParameter instance, if such an instance exists.
        private static void ConvertParameterFieldToReportParameter(
            ParameterField parameterField, ReportParameter reportParameter)
        {
            if (parameterField == null)
            {
                throw new ArgumentNullException("parameterField");
            }
            if (reportParameter == null)
            {
                throw new ArgumentNullException("reportParameter");
            }

            // When the field name differs from the parameter name, the ReportParameter is left
            // entirely unchanged. Its current values are not cleared either.
            if (parameterField.ParameterFieldName != reportParameter.ParameterName)
            {
                return;
            }

            using (ReportParameterValues currentParamValues = reportParameter.CurrentValues)
            {
                // Only current values are written back. Default values, range limits and the other
                // settings are not copied in this direction.
                currentParamValues.Clear();

                foreach (ParameterValue parameterValue in parameterField.CurrentValues)
                {
                    // Only DiscreteValue and RangeValue kinds are copied. A value with any other
                    // Kind is skipped and is absent from the cleared collection.
                    if (parameterValue.Kind == DiscreteOrRangeKind.DiscreteValue)
                    {
                        ReportParameterSingleValue reportParameterValue =
                            reportParameter.CreateSingleValue();
                        ParameterDiscreteValue parameterFieldValue = (ParameterDiscreteValue) parameterValue;

                        // A null discrete value sets the IsNull flag rather than a text value.
                        // Non-null values are turned into text using the field's
                        // ParameterValueKind.
                        if (parameterFieldValue.Value == null)
                        {
                            reportParameterValue.IsNull = true;
                        }
                        else
                        {
                            reportParameterValue.Value = ParameterValueObjectToString(
                                parameterFieldValue.Value, parameterField.ParameterValueKind);
                        }

                        currentParamValues.Add(reportParameterValue);
                    }
                    else if (parameterValue.Kind == DiscreteOrRangeKind.RangeValue)
                    {
                        ReportParameterRangeValue reportParameterValue = reportParameter.CreateRangeValue();
                        ParameterRangeValue parameterFieldValue = (ParameterRangeValue) parameterValue;

                        // The four flags are derived from the two bound types. For example,
                        // BoundExclusive gives HasNoLowerBound false and IncludesLowerBound false.
                        // NoBound gives HasNoLowerBound true.
                        reportParameterValue.HasNoLowerBound =
                            parameterFieldValue.LowerBoundType == RangeBoundType.NoBound;
                        reportParameterValue.HasNoUpperBound =
                            parameterFieldValue.UpperBoundType == RangeBoundType.NoBound;
                        reportParameterValue.IncludesLowerBound =
                            parameterFieldValue.LowerBoundType == RangeBoundType.BoundInclusive;
                        reportParameterValue.IncludesUpperBound =
                            parameterFieldValue.UpperBoundType == RangeBoundType.BoundInclusive;

                        // An endpoint is written only on a bounded side, so an unbounded side
                        // never needs a start or end value.
                        if (!reportParameterValue.HasNoLowerBound)
                        {
                            reportParameterValue.FromValue.Value =
                                ParameterValueObjectToString(parameterFieldValue.StartValue,
                                    parameterField.ParameterValueKind);
                        }
                        if (!reportParameterValue.HasNoUpperBound)
                        {
                            reportParameterValue.ToValue.Value =
                                ParameterValueObjectToString(parameterFieldValue.EndValue,
                                    parameterField.ParameterValueKind);
                        }

                        currentParamValues.Add(reportParameterValue);
                    }
                }
            }
        }

        private static string ParameterValueObjectToString(object parameterValue,
            ParameterValueKind valueKind)
        {
            // This is the writing half of the format contract. Its output must match what
            // StringToParameterValueObject parses for the same type.
            switch (valueKind)
            {
                // Date, DateTime and Time values must be boxed DateTime values. Each is written
                // with its quoted-name format, so a time of 9:30:00 becomes "Time(9,30,0)".
                case ParameterValueKind.DateParameter:
                    DateTime date = (DateTime)parameterValue;
                    return date.ToString(DATE_FORMAT);

                case ParameterValueKind.DateTimeParameter:
                    DateTime dateTime = (DateTime)parameterValue;
                    return dateTime.ToString(DATETIME_FORMAT);

                case ParameterValueKind.TimeParameter:
                    DateTime time = (DateTime)parameterValue;
                    return time.ToString(TIME_FORMAT);

                case ParameterValueKind.StringParameter:
                    return parameterValue.ToString();

                case ParameterValueKind.BooleanParameter:
                    return parameterValue.ToString();

                // A fresh NumberFormatInfo starts with invariant settings. Setting the decimal
                // separator to '.' and the group separator to empty fixes the text form of numbers
                // and currency.
                case ParameterValueKind.NumberParameter:
                case ParameterValueKind.CurrencyParameter:
                    NumberFormatInfo nfi = new NumberFormatInfo();
                    nfi.NumberDecimalSeparator = NEUTRAL_DECIMAL_SEPARATOR;
                    nfi.NumberGroupSeparator = NEUTRAL_GROUP_SEPARATOR;

                    // The value must be a boxed double, because unboxing a boxed value of another
                    // type to double throws InvalidCastException.
                    double numberValue = (double)parameterValue;
                    return numberValue.ToString(nfi);

                // Any other kind falls back to the object's own ToString.
                default:
                    return parameterValue.ToString();
            }
        }

        private static object StringToParameterValueObject(string valueStr,
            CeReportVariableValueType valueType)
        {
            // This is the reading half of the format contract. A value type not listed falls
            // through and returns the string unchanged.
            switch (valueType)
            {
                case CeReportVariableValueType.idBooleanVariableValueType:
                    return Boolean.Parse(valueStr);

                case CeReportVariableValueType.idNumberVariableValueType:
                case CeReportVariableValueType.idCurrencyVariableValueType:
                    NumberFormatInfo nfi = new NumberFormatInfo();
                    nfi.NumberDecimalSeparator = NEUTRAL_DECIMAL_SEPARATOR;
                    nfi.NumberGroupSeparator = NEUTRAL_GROUP_SEPARATOR;

                    // The string is parsed with the same neutral separators used when writing, so
                    // "1234.5" reads as 1234.5 under any culture.
                    double number = Double.Parse(valueStr, nfi);
                    return number;

                case CeReportVariableValueType.idDateVariableValueType:
                    string dateStr = valueStr.Trim();
                    // A date string without the type-name prefix is returned unparsed as the
                    // original string, so the result may be a string rather than a DateTime.
                    if (!dateStr.StartsWith(DATE))
                    {
                        return valueStr;
                    }
                    // ParseExact uses the same pattern as the writer. AllowWhiteSpaces lets extra
                    // spaces pass, such as "Date(2005, 3, 7)".
                    DateTime date = DateTime.ParseExact(dateStr, DATE_FORMAT, null, DateTimeStyles.AllowWhiteSpaces);
                    return date;

                case CeReportVariableValueType.idDateTimeVariableValueType:
                    string dateTimeStr = valueStr.Trim();
                    if (!dateTimeStr.StartsWith(DATETIME))
                    {
                        return valueStr;
                    }
                    DateTime dateTime = DateTime.ParseExact(dateTimeStr, DATETIME_FORMAT, null, DateTimeStyles.AllowWhiteSpaces);
                    return dateTime;

                case CeReportVariableValueType.idTimeVariableValueType:
                    string timeStr = valueStr.Trim();
                    if (!timeStr.StartsWith(TIME))
                    {
                        return valueStr;
                    }
                    // NoCurrentDateDefault gives the parsed time the date 1 January 0001 instead
                    // of today's date. For example, "Time(9,30,0)" becomes 0001-01-01 09:30:00.
                    DateTime time = DateTime.ParseExact(timeStr, TIME_FORMAT, null,
                        DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault);
                    return time;

                case CeReportVariableValueType.idStringVariableValueType:
                    return valueStr;
            }

            // This is reached only for value types the switch does not list. It returns the raw
            // string unchanged.
            return valueStr;
        }

    } // -- end class ReportParameterUtility

} // -- end namespace CrystalDecisions.Enterprise.Utils
