// Stand-in for CrystalDecisions.Enterprise.Desktop, the report objects that an Enterprise server
// hands out: only the members that the library calls, plus what its tests and example need.
// Collections count from 1; Dispose releases nothing, so a disposed object reads as before.
using System;
using System.Collections.ObjectModel;

namespace CrystalDecisions.Enterprise.Desktop
{
    public class ReportLogon : IDisposable
    {
        public string SubReportName { get; set; }
        public bool OLAPDataSource { get; set; }
        public bool UseOriginalDataSource { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CustomServerName { get; set; }
        public string CustomDatabaseName { get; set; }
        public string CustomUserName { get; set; }
        public string CustomPassword { get; set; }

        public void Dispose()
        {
        }
    }

    public class ReportLogons : Collection<ReportLogon>
    {
        public new ReportLogon this[int index] { get { return base[index - 1]; } }
    }

    public enum CeReportVariableValueType
    {
        idNumberVariableValueType,
        idCurrencyVariableValueType,
        idBooleanVariableValueType,
        idDateVariableValueType,
        idTimeVariableValueType,
        idDateTimeVariableValueType,
        idStringVariableValueType,
    }

    public class ReportParameterValue : IDisposable
    {
        public virtual bool IsSingleValue { get { return false; } }
        public virtual bool IsRangeValue { get { return false; } }
        public bool IsNull { get; set; }

        public void Dispose()
        {
        }
    }

    public class ReportParameterSingleValue : ReportParameterValue
    {
        public override bool IsSingleValue { get { return true; } }
        public string Value { get; set; }
    }

    public class ReportParameterRangeValue : ReportParameterValue
    {
        public override bool IsRangeValue { get { return true; } }
        public bool HasNoLowerBound { get; set; }
        public bool HasNoUpperBound { get; set; }
        public bool IncludesLowerBound { get; set; }
        public bool IncludesUpperBound { get; set; }
        public ReportParameterSingleValue FromValue { get; } = new ReportParameterSingleValue();
        public ReportParameterSingleValue ToValue { get; } = new ReportParameterSingleValue();
    }

    public class ReportParameterValues : Collection<ReportParameterValue>, IDisposable
    {
        public new ReportParameterValue this[int index] { get { return base[index - 1]; } }

        public void Dispose()
        {
        }
    }

    public class ReportParameter : IDisposable
    {
        public string ParameterName { get; set; }
        public string Prompt { get; set; }
        public string ReportName { get; set; }
        public string EditMask { get; set; }
        public bool EnableMultipleValues { get; set; }
        public bool EnableNullValue { get; set; }
        public bool DisallowEditing { get; set; }
        public CeReportVariableValueType ValueType { get; set; }
        public bool SupportsDiscreteValues { get; set; }
        public bool SupportsRangeValues { get; set; }
        public bool EnableRangeLimit { get; set; }
        public string MinimumValue { get; set; }
        public string MaximumValue { get; set; }
        public bool EnableSortBasedOnDesc { get; set; }
        public bool EnableShowDescriptionOnly { get; set; }
        public ReportParameterValues CurrentValues { get; } = new ReportParameterValues();
        public ReportParameterValues DefaultValues { get; } = new ReportParameterValues();
        public bool IsCurrentValueSet { get { return CurrentValues.Count > 0; } }

        public ReportParameterSingleValue CreateSingleValue()
        {
            return new ReportParameterSingleValue();
        }

        public ReportParameterRangeValue CreateRangeValue()
        {
            return new ReportParameterRangeValue();
        }

        public void Dispose()
        {
        }
    }

    public class ReportParameters : Collection<ReportParameter>
    {
        public new ReportParameter this[int index] { get { return base[index - 1]; } }
    }
}
