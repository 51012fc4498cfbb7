// Stand-in for CrystalDecisions.Shared, the Crystal Reports runtime's shared objects:
// only the members that the library calls, plus what its tests and example need.
using System.Collections.ObjectModel;

namespace CrystalDecisions.Shared
{
    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public bool AllowCustomConnection { get; set; }
    }

    public class TableLogOnInfo
    {
        public ConnectionInfo ConnectionInfo { get; } = new ConnectionInfo();
        public string ReportName { get; set; }
    }

    public class TableLogOnInfos : Collection<TableLogOnInfo>
    {
    }

    public enum ParameterValueKind
    {
        NumberParameter,
        CurrencyParameter,
        BooleanParameter,
        DateParameter,
        StringParameter,
        DateTimeParameter,
        TimeParameter,
    }

    /// <summary>
    /// Only ReportParameter is defined in this stub; the Crystal Reports ParameterType also has
    /// stored procedure, query, connection and metadata members.
    /// </summary>
    public enum ParameterType
    {
        ReportParameter,
    }

    public enum DiscreteOrRangeKind
    {
        DiscreteValue,
        RangeValue,
        DiscreteAndRangeValue,
    }

    public enum DefaultValueSortMethod
    {
        BasedOnValue,
        BasedOnDescription,
    }

    public enum DefaultValueDisplayType
    {
        DescriptionAndValue,
        Description,
    }

    public enum RangeBoundType
    {
        NoBound,
        BoundExclusive,
        BoundInclusive,
    }

    public abstract class ParameterValue
    {
        public abstract DiscreteOrRangeKind Kind { get; }
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }

        public override DiscreteOrRangeKind Kind { get { return DiscreteOrRangeKind.DiscreteValue; } }
    }

    public class ParameterRangeValue : ParameterValue
    {
        public object StartValue { get; set; }
        public object EndValue { get; set; }
        public RangeBoundType LowerBoundType { get; set; }
        public RangeBoundType UpperBoundType { get; set; }

        public override DiscreteOrRangeKind Kind { get { return DiscreteOrRangeKind.RangeValue; } }
    }

    public class ParameterValues : Collection<ParameterValue>
    {
    }

    public class ParameterField
    {
        public string ParameterFieldName { get; set; }
        public string PromptText { get; set; }
        public string ReportName { get; set; }
        public string EditMask { get; set; }
        public bool HasCurrentValue { get; set; }
        public bool EnableAllowMultipleValue { get; set; }
        public bool EnableNullValue { get; set; }
        public bool EnableAllowEditingDefaultValue { get; set; }
        public ParameterValueKind ParameterValueKind { get; set; }
        public ParameterType ParameterType { get; set; }
        public DiscreteOrRangeKind DiscreteOrRangeKind { get; set; }
        public object MinimumValue { get; set; }
        public object MaximumValue { get; set; }
        public DefaultValueSortMethod DefaultValueSortMethod { get; set; }
        public DefaultValueDisplayType DefaultValueDisplayType { get; set; }
        public ParameterValues CurrentValues { get; } = new ParameterValues();
        public ParameterValues DefaultValues { get; } = new ParameterValues();
    }

    public class ParameterFields : Collection<ParameterField>
    {
    }
}
