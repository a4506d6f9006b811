/*
 * Builds a simulated instrument that answers *IDN? and DIAG:INFO:OPT? with the command-line
 * arguments or with defaults, registers it as "DUT" and hands that equipment service and a status
 * service to the module, the same way the tests' Host does. It then lists the module's operations
 * and flags, writes a log header, and publishes two test points through the module's results
 * adapters. The run's outcome comes from the status updates those points produce and goes into the
 * footer. Last, each of the module's panels is shown in its own tab, and the module is disposed
 * once the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.CalTest.Common.Services;
using Agilent.CalTest.M9430xCalibration.Measurements;
using Agilent.CalTest.ModuleCommon;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.TMDeveloper.ComponentModel;
using Agilent.TMDeveloper.ComponentModel.Services.Runtime;

namespace Agilent.CalTest.Modules.M9430xCalibration.Example
{
    /// <summary>
    /// Plays the host's part: loads the module, runs its jobs and shows its panels.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the instrument's replies to *IDN? and DIAG:INFO:OPT?.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Dictionary<string, string> replies = new Dictionary<string, string>();
            // With no arguments the instrument reports a fixed identity string. With one argument
            // its options reply is empty.
            replies.Add("*IDN?", args.Length > 0 ? args[0] : "Maker,M9430x,SN0001,1.0");
            replies.Add("DIAG:INFO:OPT?", args.Length > 1 ? args[1] : "");
            EquipmentService equipment = new EquipmentService();
            equipment.Add("DUT", new SimulatedInstrument(replies));
            StatusService status = new StatusService();
            ResultsManager results = new ResultsManager();
            M9430xCalibrationModule module = new M9430xCalibrationModule();
            module.Add(equipment);
            module.Add(status);

            List<CalTestAlgorithmAttribute> operations = module.GetOperations();
            if (operations.Count == 0)
                Console.WriteLine("Operations: none");
            foreach (CalTestAlgorithmAttribute info in operations)
                Console.WriteLine("Operation {0}: {1} ({2})", info.OperationNumber, info.Type.Name, module.GetOperationGroupName(info.OperationNumber));
            foreach (KeyValuePair<string, List<string>> flag in module.ExpectedFlagsAndValues)
                Console.WriteLine("Flag {0}: {1}", flag.Key, string.Join(", ", flag.Value.ToArray()));

            M9430xCalibrationBase measurement = new M9430xCalibrationBase();
            // The tests expect the header's log file name to carry this number padded to four
            // digits, 0012 here.
            measurement.OperationNumber = 12;
            measurement.OperationName = "Power Check";
            module.WriteLogfileHeader(measurement);
            // Attaching comes before publishing so that the module's adapters are already in the
            // manager's list when Start and Publish relay the points.
            module.AttachResults(results);
            PublishTestPoint(results, "A", "No", 5.0, true);
            PublishTestPoint(results, "B", "Yes", 15.0, true);
            // PASS is the starting value, so a run with no updates passes; a single FAIL update
            // makes the whole run FAIL, which is the result here.
            CalTestStatusEnum outcome = CalTestStatusEnum.PASS;
            foreach (StatusUpdate update in status.Updates)
            {
                Console.WriteLine(update);
                if (update.Status == CalTestStatusEnum.FAIL)
                    outcome = CalTestStatusEnum.FAIL;
            }
            module.WriteLogfileFooter(measurement, outcome);

            Form form = new Form();
            form.Text = module.GetType().Name;
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            foreach (KeyValuePair<string, Control> panel in module.Panels)
            {
                TabPage page = new TabPage(panel.Key);
                // Docking the panel to fill its page makes it resize with the tab.
                panel.Value.Dock = DockStyle.Fill;
                page.Controls.Add(panel.Value);
                tabs.TabPages.Add(page);
            }
            form.Controls.Add(tabs);
            // Run blocks until the form closes, so the module and the services added to it are
            // disposed only after the window is gone.
            Application.Run(form);
            module.Dispose();
        }

        /// <summary>
        /// Publishes a test point as a measurement would: its two conditions and value, and
        /// optionally a Limit of 0 to 10 dBm before the point itself.
        /// </summary>
        public static void PublishTestPoint(ResultsManager results, string channel, string compensation, double value, bool withLimit)
        {
            // The point carries two Condition children, the channel and the compensation flag, and
            // a parametric Power value. Start at "Point" announces it, an optional Limit is
            // published at "Point/Limit", and then the point itself is published. The module's
            // adapter therefore sees the limit before the value it bounds. A point published
            // without a limit is reported with unbounded limits, as the tests show.
            ResultField point = new ResultField("TestPoint", "Point", null, "", Parametric.No);
            point.ChildFields.Add(new ResultField("Condition", "LF Channel", channel, "", Parametric.No));
            point.ChildFields.Add(new ResultField("Condition", "Need AdpterLoss Comp", compensation, "", Parametric.No));
            point.ChildFields.Add(new ResultField("Value", "Power", value, "dBm", Parametric.Yes));
            results.Start("Point", point);
            if (withLimit)
            {
                ResultField limit = new ResultField("Limit", "Limit", null, "", Parametric.No);
                limit.ChildFields.Add(new ResultField("LimitValue", "UpperLimit", 10.0, "dBm", Parametric.No));
                limit.ChildFields.Add(new ResultField("LimitValue", "LowerLimit", 0.0, "dBm", Parametric.No));
                results.Publish("Point/Limit", limit);
            }
            results.Publish("Point", point);
        }
    }
}
