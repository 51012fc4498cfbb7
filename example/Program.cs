// Runs the library's six calls on a report, a Web Intelligence document and Report Engine
// prompts built in the stand-ins of stubs/, and prints what comes back.
using System;

using ADO = BusinessObjects.Enterprise;
using RE = BusinessObjects.ReportEngine;

using CrystalDecisions.Enterprise;
using CrystalDecisions.Enterprise.Desktop;
using CrystalDecisions.Enterprise.Utils;
using CrystalDecisions.Shared;

class Program
{
    /// <summary>
    /// Each step converts one way, changes a value on the result and converts back, so the printout
    /// shows both directions of every call.
    /// </summary>
    static void Main()
    {
        // A report's logons, as Enterprise holds them: the main report's on its original data source,
        // a sub-report's on a custom one.
        ReportLogons reportLogons = new ReportLogons
        {
            new ReportLogon { UseOriginalDataSource = true, ServerName = "sales-db", DatabaseName = "Sales",
                UserName = "reader", Password = "secret" },
            new ReportLogon { SubReportName = "Stock", CustomServerName = "stock-db", CustomDatabaseName = "Stock",
                CustomUserName = "clerk", CustomPassword = "hidden" },
        };

        TableLogOnInfos tableLogons = new TableLogOnInfos();
        // The target is refilled with one entry per report logon, in order. The tests expect a
        // custom logon to give its Custom* fields and AllowCustomConnection true, and an original
        // one its plain fields with false. So the output should read sales-db/Sales as reader,
        // custom: False, then stock-db/Stock as clerk, custom: True.
        DatabaseLogonUtility.ConvertReportLogonsToTableLogOnInfos(reportLogons, tableLogons);
        Console.WriteLine("ConvertReportLogonsToTableLogOnInfos:");
        foreach (TableLogOnInfo tableLogon in tableLogons)
        {
            ConnectionInfo c = tableLogon.ConnectionInfo;
            Console.WriteLine("  [{0}] {1}/{2} as {3}, custom: {4}", tableLogon.ReportName, c.ServerName,
                c.DatabaseName, c.UserID, c.AllowCustomConnection);
        }

        // TableLogOnInfos counts from 0, so these change the main report's entry and the
        // sub-report's entry.
        tableLogons[0].ConnectionInfo.UserID = "admin";
        tableLogons[1].ConnectionInfo.ServerName = "stock-db2";
        // Table logons go onto the report logons by position. An original-source logon takes only
        // UserName and Password, and a custom one takes its Custom* fields. That is why the next
        // lines read UserName from the first and CustomServerName from the second.
        DatabaseLogonUtility.ConvertTableLogOnInfosToReportLogons(tableLogons, reportLogons);
        Console.WriteLine("ConvertTableLogOnInfosToReportLogons:");
        // ReportLogons counts from 1, so [1] and [2] are the logons changed through tableLogons[0]
        // and [1]; the expected output is admin and stock-db2.
        Console.WriteLine("  main report user: {0}; sub-report server: {1}",
            reportLogons[1].UserName, reportLogons[2].CustomServerName);

        // A date range and a number, with Enterprise's value strings.
        ReportParameter period = new ReportParameter { ParameterName = "Period", Prompt = "Order dates",
            ValueType = CeReportVariableValueType.idDateVariableValueType, SupportsRangeValues = true };
        // CreateRangeValue only builds the value; it is added to CurrentValues further down.
        ReportParameterRangeValue range = period.CreateRangeValue();
        range.IncludesLowerBound = true;
        range.IncludesUpperBound = true;
        // Dates travel as text in this form; the tests expect such a string to become a DateTime
        // with the same year, month and day, and to be formatted back identically.
        range.FromValue.Value = "Date(2024,1,1)";
        range.ToValue.Value = "Date(2024,3,31)";
        period.CurrentValues.Add(range);
        ReportParameter amount = new ReportParameter { ParameterName = "Amount", Prompt = "Minimum amount",
            ValueType = CeReportVariableValueType.idNumberVariableValueType, SupportsDiscreteValues = true };
        ReportParameterSingleValue minimum = amount.CreateSingleValue();
        // Numbers are text here too, and become a double on the Crystal side.
        minimum.Value = "100.5";
        amount.CurrentValues.Add(minimum);
        ReportParameters reportParameters = new ReportParameters { period, amount };

        ParameterFields parameterFields = new ParameterFields();
        // The fields collection gets one field per parameter. Period should come out as a
        // DateParameter of RangeValue kind, since only range values are supported. Both its bounds
        // should be BoundInclusive, as both Includes flags are set and neither HasNo flag is.
        ReportParameterUtility.ConvertReportParametersToParameterFields(reportParameters, parameterFields);
        Console.WriteLine("ConvertReportParametersToParameterFields:");
        foreach (ParameterField field in parameterFields)
        {
            // ParameterValues counts from 0; each field here holds one current value.
            ParameterValue value = field.CurrentValues[0];
            // A range value is printed with its bound types; anything else is taken as discrete.
            ParameterRangeValue fieldRange = value as ParameterRangeValue;
            Console.WriteLine("  {0} ({1}, {2}): {3}", field.ParameterFieldName, field.ParameterValueKind,
                field.DiscreteOrRangeKind, fieldRange == null ? ((ParameterDiscreteValue) value).Value
                : fieldRange.LowerBoundType + " " + fieldRange.StartValue + " to " + fieldRange.UpperBoundType
                + " " + fieldRange.EndValue);
        }

        ((ParameterRangeValue) parameterFields[0].CurrentValues[0]).EndValue = new DateTime(2024, 6, 30);
        ((ParameterDiscreteValue) parameterFields[1].CurrentValues[0]).Value = 250.25;
        // Fields are matched to parameters by name, and their values replace the parameter's
        // current values, turned back into text. So Period's end returns as a Date(...) string and
        // 250.25 as the text 250.25.
        ReportParameterUtility.ConvertParameterFieldsToReportParameters(parameterFields, reportParameters);
        Console.WriteLine("ConvertParameterFieldsToReportParameters:");
        // ReportParameterValues counts from 1, so [1] is the first value written back.
        range = (ReportParameterRangeValue) period.CurrentValues[1];
        Console.WriteLine("  Period: {0} to {1}", range.FromValue.Value, range.ToValue.Value);
        Console.WriteLine("  Amount: {0}", ((ReportParameterSingleValue) amount.CurrentValues[1]).Value);

        // A Web Intelligence document's XI prompts, and the Report Engine's prompts for it.
        ADO.Desktop.WebiPrompt country = new ADO.Desktop.WebiPrompt { Name = "Country" };
        country.Values.Add("France");
        country.Values.Add("Germany");
        ADO.Desktop.WebiPrompt year = new ADO.Desktop.WebiPrompt { Name = "Year" };
        year.Values.Add("2024");
        // Country is tied to two data providers and Year to one; PopulateWebiPrompts further down
        // lists them for each prompt.
        RE.Prompts enginePrompts = new RE.Prompts
        {
            new RE.Prompt("Country", new RE.DataProvider("Sales", "DP0"), new RE.DataProvider("Stock", "DP1")),
            new RE.Prompt("Year", new RE.DataProvider("Sales", "DP0")),
        };

        // Values are copied onto the engine prompt of the same name through EnterValues; a Web
        // Intelligence prompt with no engine counterpart is skipped, as a test checks.
        ReportParameterUtility.CopyWebiPromptValues(
            new ADO.Desktop.WebiPrompts { country, year }, enginePrompts);
        Console.WriteLine("CopyWebiPromptValues:");
        foreach (RE.IPrompt prompt in enginePrompts)
        {
            // GetCurrentValues returns an Array; the cast holds because this Prompt keeps a
            // string[]. Expected: Country: France, Germany and Year: 2024.
            Console.WriteLine("  {0}: {1}", prompt.Name, string.Join(", ", (string[]) prompt.GetCurrentValues()));
        }

        ADO.Desktop.Webi document = new ADO.Desktop.Webi();
        // Writes an SI_WEBI_PROMPTS bag into the document's processing properties: SI_TOTAL, then
        // one sub-bag per prompt keyed 1, 2 and so on. Each holds SI_NAME, an SI_VALUES bag and an
        // SI_DATAPROVIDERS bag, both numbered the same way; each provider entry carries SI_NAME
        // and SI_ID.
        ReportParameterUtility.PopulateWebiPrompts(enginePrompts, document);
        Console.WriteLine("PopulateWebiPrompts:");
        Properties bag = document.ProcessingInfo.Properties["SI_WEBI_PROMPTS"].Properties;
        // Keys run from 1 to SI_TOTAL inclusive; the total is stored as a boxed int, so it is
        // unboxed for the loop bound.
        for (int i = 1; i <= (int) bag["SI_TOTAL"].Value; ++i)
        {
            Properties prompt = bag[i.ToString()].Properties;
            Properties values = prompt["SI_VALUES"].Properties;
            Properties providers = prompt["SI_DATAPROVIDERS"].Properties;
            // The Country entry should show 2 values and 2 data providers, the first being Sales
            // (DP0).
            Console.WriteLine("  SI_WEBI_PROMPTS/{0}: {1}, {2} value(s), {3} data provider(s), first {4} ({5})",
                i, prompt["SI_NAME"].Value, values["SI_TOTAL"].Value, providers["SI_TOTAL"].Value,
                providers["1"].Properties["SI_NAME"].Value, providers["1"].Properties["SI_ID"].Value);
        }
    }
}
