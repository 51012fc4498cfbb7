/*
 * Tests the conversions between Enterprise ReportParameters and Crystal ParameterFields in both
 * directions, and the two Web Intelligence prompt helpers. The parameter tests go through ToField
 * and FromField, which wrap one parameter and one field in collections. Many tests round-trip a
 * value through both directions, checking the Enterprise text and the typed Crystal value
 * together. The prompt tests check copying values by name onto Report Engine prompts and the
 * layout of the SI_WEBI_PROMPTS bag, including that a second call replaces the first call's bag.
 */
using System;

using ADO = BusinessObjects.Enterprise;
using RE = BusinessObjects.ReportEngine;

using CrystalDecisions.Enterprise;
using CrystalDecisions.Enterprise.Desktop;
using CrystalDecisions.Enterprise.Utils;
using CrystalDecisions.Shared;
using Xunit;

public class ReportParameterUtilityTests
{
    static ReportParameterSingleValue Single(string value)
    {
        return new ReportParameterSingleValue { Value = value };
    }

    /// <summary>
    /// The target starts with one blank field; getting exactly one field back from one parameter
    /// shows that the conversion refills the collection instead of appending to it.
    /// </summary>
    static ParameterField ToField(ReportParameter reportParameter)
    {
        ParameterFields parameterFields = new ParameterFields { new ParameterField() };
        ReportParameterUtility.ConvertReportParametersToParameterFields(
            new ReportParameters { reportParameter }, parameterFields);
        return Assert.Single(parameterFields);
    }

    /// <summary>
    /// Both sides hold one element, so the field can only be written onto this parameter, and only
    /// when their names match.
    /// </summary>
    static void FromField(ParameterField parameterField, ReportParameter reportParameter)
    {
        ReportParameterUtility.ConvertParameterFieldsToReportParameters(
            new ParameterFields { parameterField }, new ReportParameters { reportParameter });
    }

    [Fact]
    public void ReportParametersBecomeParameterFields()
    {
        // DisallowEditing is set and EnableNullValue is left false, to show how each flag maps
        // across.
        ReportParameter reportParameter = new ReportParameter { ParameterName = "Region", Prompt = "Pick",
            ReportName = "sub", EditMask = "mask", EnableMultipleValues = true, DisallowEditing = true,
            ValueType = CeReportVariableValueType.idStringVariableValueType, SupportsDiscreteValues = true };
        reportParameter.CurrentValues.Add(Single("West"));
        reportParameter.DefaultValues.Add(Single("East"));
        reportParameter.DefaultValues.Add(Single("West"));

        ParameterField field = ToField(reportParameter);

        Assert.Equal(new[] { "Region", "Pick", "sub", "mask" },
            new[] { field.ParameterFieldName, field.PromptText, field.ReportName, field.EditMask });
        // EnableMultipleValues carries over as EnableAllowMultipleValue, while DisallowEditing
        // true turns into EnableAllowEditingDefaultValue false, the inverse flag.
        Assert.True(field.HasCurrentValue && field.EnableAllowMultipleValue);
        Assert.False(field.EnableNullValue || field.EnableAllowEditingDefaultValue);
        Assert.Equal(ParameterValueKind.StringParameter, field.ParameterValueKind);
        // With the string type, a single value becomes a ParameterDiscreteValue holding the text
        // unchanged.
        Assert.Equal("West", ((ParameterDiscreteValue) Assert.Single(field.CurrentValues)).Value);
        // Default values keep their order, East then West.
        Assert.Equal(new object[] { "East", "West" }, new[] { ((ParameterDiscreteValue) field.DefaultValues[0]).Value,
            ((ParameterDiscreteValue) field.DefaultValues[1]).Value });
    }

    [Fact]
    public void ParameterFieldsAreWrittenBackIntoTheReportParameters()
    {
        ReportParameter reportParameter = new ReportParameter { ParameterName = "Amount",
            ValueType = CeReportVariableValueType.idNumberVariableValueType };
        // The old value 1 is expected to be gone afterwards: the field's values replace the
        // current values rather than join them.
        reportParameter.CurrentValues.Add(Single("1"));
        ParameterField field = new ParameterField { ParameterFieldName = "Amount",
            ParameterValueKind = ParameterValueKind.NumberParameter };
        field.CurrentValues.Add(new ParameterDiscreteValue { Value = 2.5 });
        field.CurrentValues.Add(new ParameterDiscreteValue { Value = 1000.0 });

        FromField(field, reportParameter);

        // Doubles are written back as plain text: 2.5 gives 2.5 and 1000.0 gives 1000 with no
        // decimal part; the indices are 1 and 2 because ReportParameterValues counts from 1.
        Assert.Equal(new[] { "2.5", "1000" },
            new[] { ((ReportParameterSingleValue) reportParameter.CurrentValues[1]).Value,
                ((ReportParameterSingleValue) reportParameter.CurrentValues[2]).Value });
    }

    /// <summary>
    /// Each row pairs a value type and the field kind it maps to with the Enterprise text and the
    /// typed value that text converts to. A time becomes a DateTime on day 1 of year 1, and a
    /// string containing a comma stays a single value.
    /// </summary>
    public static TheoryData<CeReportVariableValueType, ParameterValueKind, string, object> ValueKinds =
        new TheoryData<CeReportVariableValueType, ParameterValueKind, string, object>
        {
            { CeReportVariableValueType.idDateVariableValueType, ParameterValueKind.DateParameter,
                "Date(2024,3,5)", new DateTime(2024, 3, 5) },
            { CeReportVariableValueType.idDateTimeVariableValueType, ParameterValueKind.DateTimeParameter,
                "DateTime(2024,12,31,23,5,9)", new DateTime(2024, 12, 31, 23, 5, 9) },
            { CeReportVariableValueType.idTimeVariableValueType, ParameterValueKind.TimeParameter,
                "Time(7,30,0)", new DateTime(1, 1, 1, 7, 30, 0) },
            { CeReportVariableValueType.idNumberVariableValueType, ParameterValueKind.NumberParameter,
                "1234.75", 1234.75 },
            { CeReportVariableValueType.idCurrencyVariableValueType, ParameterValueKind.CurrencyParameter,
                "-0.5", -0.5 },
            { CeReportVariableValueType.idBooleanVariableValueType, ParameterValueKind.BooleanParameter,
                "True", true },
            { CeReportVariableValueType.idStringVariableValueType, ParameterValueKind.StringParameter,
                "a, b", "a, b" },
        };

    [Theory]
    [MemberData(nameof(ValueKinds))]
    public void EachValueKindConvertsBothWays(CeReportVariableValueType valueType, ParameterValueKind kind,
        string text, object value)
    {
        ReportParameter reportParameter = new ReportParameter { ParameterName = "p", ValueType = valueType };
        reportParameter.CurrentValues.Add(Single(text));

        // Text to field: the kind follows the value type, and the text is parsed into the typed
        // value of the row.
        ParameterField field = ToField(reportParameter);
        Assert.Equal(kind, field.ParameterValueKind);
        Assert.Equal(value, ((ParameterDiscreteValue) field.CurrentValues[0]).Value);

        // Clearing first makes index 1, the first value, depend only on what the field writes
        // back.
        reportParameter.CurrentValues.Clear();
        FromField(field, reportParameter);
        // Field to text: the typed value must be formatted back into exactly the original string.
        Assert.Equal(text, ((ReportParameterSingleValue) reportParameter.CurrentValues[1]).Value);
    }

    /// <summary>
    /// A HasNo flag gives NoBound and a null bound value; otherwise the Includes flag picks
    /// BoundInclusive or BoundExclusive. The first row, for example, has no lower bound and an
    /// inclusive upper one, so StartValue is null and EndValue is 9.0.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, true, RangeBoundType.NoBound, RangeBoundType.BoundInclusive)]
    [InlineData(false, true, false, false, RangeBoundType.BoundInclusive, RangeBoundType.BoundExclusive)]
    [InlineData(false, false, true, false, RangeBoundType.BoundExclusive, RangeBoundType.NoBound)]
    public void RangeBoundsConvertBothWays(bool noLower, bool includesLower, bool noUpper, bool includesUpper,
        RangeBoundType lowerType, RangeBoundType upperType)
    {
        ReportParameter reportParameter = new ReportParameter { ParameterName = "p",
            ValueType = CeReportVariableValueType.idNumberVariableValueType };
        ReportParameterRangeValue range = reportParameter.CreateRangeValue();
        range.HasNoLowerBound = noLower;
        range.IncludesLowerBound = includesLower;
        range.HasNoUpperBound = noUpper;
        range.IncludesUpperBound = includesUpper;
        range.FromValue.Value = "1";
        range.ToValue.Value = "9";
        reportParameter.CurrentValues.Add(range);

        ParameterRangeValue fieldRange = (ParameterRangeValue) ToField(reportParameter).CurrentValues[0];
        Assert.Equal(new[] { lowerType, upperType }, new[] { fieldRange.LowerBoundType, fieldRange.UpperBoundType });
        // The bound texts 1 and 9 parse to the doubles 1.0 and 9.0 because the value type is
        // number.
        Assert.Equal(noLower ? null : (object) 1.0, fieldRange.StartValue);
        Assert.Equal(noUpper ? null : (object) 9.0, fieldRange.EndValue);

        // A fresh field carries only the converted range back, so nothing else from the ToField
        // result is written onto the parameter.
        ParameterField field = new ParameterField { ParameterFieldName = "p",
            ParameterValueKind = ParameterValueKind.NumberParameter };
        field.CurrentValues.Add(fieldRange);
        FromField(field, reportParameter);

        range = (ReportParameterRangeValue) reportParameter.CurrentValues[1];
        // All four flags survive the round trip, and a missing bound comes back as null text
        // instead of 1 or 9.
        Assert.Equal(new[] { noLower, includesLower, noUpper, includesUpper },
            new[] { range.HasNoLowerBound, range.IncludesLowerBound, range.HasNoUpperBound, range.IncludesUpperBound });
        Assert.Equal(new[] { noLower ? null : "1", noUpper ? null : "9" },
            new[] { range.FromValue.Value, range.ToValue.Value });
    }

    /// <summary>
    /// One null single value and one bare ReportParameterValue, which is neither single nor range;
    /// both have IsNull set.
    /// </summary>
    [Fact]
    public void NullValuesConvertBothWays()
    {
        ReportParameter reportParameter = new ReportParameter { ParameterName = "p", EnableNullValue = true,
            ValueType = CeReportVariableValueType.idDateVariableValueType };
        reportParameter.CurrentValues.Add(new ReportParameterSingleValue { IsNull = true });
        reportParameter.CurrentValues.Add(new ReportParameterValue { IsNull = true });

        ParameterField field = ToField(reportParameter);
        Assert.True(field.EnableNullValue);
        // Both become discrete values with a null Value, the bare one included.
        Assert.All(field.CurrentValues, v => Assert.Null(((ParameterDiscreteValue) v).Value));

        // Back on the parameter, both are single values with IsNull set, two in all, in place of
        // the two originals.
        FromField(field, reportParameter);
        Assert.Equal(2, reportParameter.CurrentValues.Count);
        Assert.All(reportParameter.CurrentValues, v => Assert.True(v.IsSingleValue && v.IsNull));
    }

    [Theory]
    [InlineData(true, true, DiscreteOrRangeKind.DiscreteAndRangeValue)]
    [InlineData(true, false, DiscreteOrRangeKind.DiscreteValue)]
    [InlineData(false, true, DiscreteOrRangeKind.RangeValue)]
    public void DiscreteOrRangeKindFollowsTheSupportsFlags(bool discrete, bool range, DiscreteOrRangeKind kind)
    {
        Assert.Equal(kind, ToField(new ReportParameter {
            SupportsDiscreteValues = discrete, SupportsRangeValues = range }).DiscreteOrRangeKind);
    }

    /// <summary>
    /// With the flags off, the limits drop to null and sort and display take their first members.
    /// With them on, MinimumValue and MaximumValue come across as the same strings, 0 and 5, not as
    /// numbers, even though ValueType is left at its default, the number type.
    /// </summary>
    [Theory]
    [InlineData(false, null, DefaultValueSortMethod.BasedOnValue, DefaultValueDisplayType.DescriptionAndValue)]
    [InlineData(true, "0", DefaultValueSortMethod.BasedOnDescription, DefaultValueDisplayType.Description)]
    public void RangeLimitSortAndDisplayFollowTheirFlags(bool on, string minimum,
        DefaultValueSortMethod sort, DefaultValueDisplayType display)
    {
        ParameterField field = ToField(new ReportParameter { EnableRangeLimit = on, MinimumValue = "0",
            MaximumValue = "5", EnableSortBasedOnDesc = on, EnableShowDescriptionOnly = on });

        Assert.Equal(minimum, field.MinimumValue);
        Assert.Equal(on ? "5" : null, field.MaximumValue);
        Assert.Equal(sort, field.DefaultValueSortMethod);
        Assert.Equal(display, field.DefaultValueDisplayType);
    }

    [Fact]
    public void AFieldWhoseNameDiffersLeavesItsParameterAsItWas()
    {
        // The field is named q and the parameter p, so nothing is written: the same value object
        // remains, still reading kept.
        ReportParameter reportParameter = new ReportParameter { ParameterName = "p" };
        ReportParameterSingleValue value = Single("kept");
        reportParameter.CurrentValues.Add(value);
        ParameterField field = new ParameterField { ParameterFieldName = "q" };
        field.CurrentValues.Add(new ParameterDiscreteValue { Value = "new" });

        FromField(field, reportParameter);

        Assert.Same(value, Assert.Single(reportParameter.CurrentValues));
        Assert.Equal("kept", value.Value);
    }

    /// <summary>
    /// Builds a Web Intelligence prompt holding the given strings as its values, in order.
    /// </summary>
    static ADO.Desktop.WebiPrompt WebiPrompt(string name, params string[] values)
    {
        ADO.Desktop.WebiPrompt prompt = new ADO.Desktop.WebiPrompt { Name = name };
        foreach (string value in values)
        {
            prompt.Values.Add(value);
        }
        return prompt;
    }

    /// <summary>
    /// The source order differs from the engine's, and Missing has no engine prompt. Prompts' name
    /// indexer throws REException for Missing, yet the copy is expected to finish and fill both of
    /// the other prompts.
    /// </summary>
    [Fact]
    public void WebiPromptValuesAreCopiedByNameSkippingPromptsTheEngineLacks()
    {
        RE.Prompt country = new RE.Prompt("Country");
        RE.Prompt year = new RE.Prompt("Year");
        ADO.Desktop.WebiPrompts source = new ADO.Desktop.WebiPrompts {
            WebiPrompt("Year", "2024"), WebiPrompt("Missing", "x"), WebiPrompt("Country", "FR", "DE") };

        ReportParameterUtility.CopyWebiPromptValues(source, new RE.Prompts { country, year });

        // GetCurrentValues returns the values entered last through EnterValues.
        Assert.Equal(new[] { "FR", "DE" }, country.GetCurrentValues());
        Assert.Equal(new[] { "2024" }, year.GetCurrentValues());
    }

    [Fact]
    public void WebiPromptsReplaceTheProcessingPropertiesBag()
    {
        RE.Prompt prompt = new RE.Prompt("Country",
            new RE.DataProvider("Sales", "DP0"), new RE.DataProvider("Stock", "DP1"));
        prompt.EnterValues(new[] { "FR", "DE" });
        ADO.Desktop.Webi report = new ADO.Desktop.Webi();

        // The first call finds no bag; the second replaces the bag that the first added.
        ReportParameterUtility.PopulateWebiPrompts(new RE.Prompts { prompt }, report);
        ReportParameterUtility.PopulateWebiPrompts(new RE.Prompts { prompt }, report);

        Properties prompts = report.ProcessingInfo.Properties["SI_WEBI_PROMPTS"].Properties;
        // SI_TOTAL is 1 after two calls, so the second call's bag replaced the first one instead
        // of adding a second prompt.
        Assert.Equal(1, prompts["SI_TOTAL"].Value);
        Properties first = prompts["1"].Properties;
        Assert.Equal("Country", first["SI_NAME"].Value);
        Properties values = first["SI_VALUES"].Properties;
        // Values are numbered from 1 under SI_VALUES, with their count in SI_TOTAL.
        Assert.Equal(new object[] { 2, "FR", "DE" },
            new[] { values["SI_TOTAL"].Value, values["1"].Value, values["2"].Value });
        Properties providers = first["SI_DATAPROVIDERS"].Properties;
        Assert.Equal(2, providers["SI_TOTAL"].Value);
        // The second provider sits under key 2 as its own bag, holding its name and ID.
        Assert.Equal(new object[] { "Stock", "DP1" },
            new[] { providers["2"].Properties["SI_NAME"].Value, providers["2"].Properties["SI_ID"].Value });
    }
}
