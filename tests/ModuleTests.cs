/*
 * Each test builds the module the way the host does: an optional simulated "DUT", the equipment
 * and status services added, and then the module is called. The tests cover instrument
 * identification through IDUTInfoService, the status updates made from published test points, the
 * properties panel, the operation list, the log text, and the sub-module service's equipment and
 * disposal. The services are instance fields, and xUnit creates a new instance of the class for
 * each test, so no test sees another test's devices or updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Agilent.CalTest.Common.Services;
using Agilent.CalTest.M9430xCalibration.Measurements;
using Agilent.CalTest.ModuleCommon;
using Agilent.CalTest.Modules.M9430xCalibration;
using Agilent.CalTest.Modules.M9430xCalibration.Example;
using Agilent.Etms.Drivers.Interfaces;
using Agilent.TMDeveloper.ComponentModel.Services.Runtime;
using Xunit;

namespace Agilent.CalTest.Modules.M9430xCalibration.Tests
{
    /// <summary>
    /// Drives the module as the host does: its equipment and status services added, then called.
    /// </summary>
    public class ModuleTests
    {
        private EquipmentService mEquipment = new EquipmentService();
        private StatusService mStatus = new StatusService();
        private bool mSubModuleServiceDisposed;

        /// <summary>
        /// A null reply to *IDN? registers no "DUT".
        /// </summary>
        private M9430xCalibrationModule Host(string idnReply, string optionsReply)
        {
            // With a null reply no device is registered, so the module has no instrument to
            // identify.
            if (idnReply != null)
            {
                Dictionary<string, string> replies = new Dictionary<string, string>();
                replies.Add("*IDN?", idnReply);
                replies.Add("DIAG:INFO:OPT?", optionsReply);
                mEquipment.Add("DUT", new SimulatedInstrument(replies));
            }
            M9430xCalibrationModule module = new M9430xCalibrationModule();
            module.Add(mEquipment);
            module.Add(mStatus);
            return module;
        }

        private static IDUTInfoService DutInfo(M9430xCalibrationModule module)
        {
            return (IDUTInfoService)module.GetService(typeof(IDUTInfoService));
        }

        [Fact]
        public void IdentifiesTheInstrumentOnce()
        {
            // The reply has stray spaces around the model and firmware, and the options are in
            // mixed case. The asserts show that fields are trimmed and that OptionPresent ignores
            // case: "opt1" matches OPT1 and "OPT2" matches opt2.
            M9430xCalibrationModule module = Host("Maker,MODEL ,SN1, FW1", "opt1,OPT2");
            IDUTInfoService info = DutInfo(module);

            Assert.IsType<DUTInfoService>(info);
            Assert.Equal("MODEL", info.ModelNumber);
            Assert.Equal("SN1", info.SerialNumber);
            Assert.Equal("FW1", info.FWRevision);
            Assert.True(info.OptionPresent("OPT1"));
            Assert.True(info.OptionPresent("opt2"));
            Assert.False(info.OptionPresent("OPT3"));
            Assert.True(info.DevicePresent("DUT"));
            // Getting the same object twice shows that the service is built once and then reused,
            // not rebuilt for each request.
            Assert.Same(info, DutInfo(module));
        }

        [Fact]
        public void MissingInstrumentOrShortReplyLeavesFieldsEmpty()
        {
            // Without a device, DevicePresent is false and every identity field is the empty
            // string rather than null.
            IDUTInfoService none = DutInfo(Host(null, null));
            Assert.False(none.DevicePresent("DUT"));
            Assert.Equal("", none.ModelNumber);
            Assert.Equal("", none.SerialNumber);
            Assert.Equal("", none.FWRevision);

            // A reply with only maker and model leaves the serial number and firmware empty
            // instead of failing.
            IDUTInfoService shortReply = DutInfo(Host("Maker,MODEL", "OPT1"));
            Assert.Equal("MODEL", shortReply.ModelNumber);
            Assert.Equal("", shortReply.SerialNumber);
            Assert.Equal("", shortReply.FWRevision);
        }

        [Fact]
        public void RecordsEachTestPointAgainstItsLimits()
        {
            M9430xCalibrationModule module = Host("Maker,MODEL,SN1,FW1", "");
            ResultsManager results = new ResultsManager();
            module.AttachResults(results);

            // Traced: 5.0 lies in [0, 10] and gives PASS, while 15.0 is above 10 and gives FAIL.
            // The last point, 99.0, has no limit and is checked against negative and positive
            // infinity, so it passes. Each condition is the channel and compensation values joined
            // by a semicolon.
            Program.PublishTestPoint(results, "A", "Yes", 5.0, true);
            Program.PublishTestPoint(results, "A", "Yes", 15.0, true);
            Program.PublishTestPoint(results, "B", "No", 99.0, false);

            Assert.Equal(3, mStatus.Updates.Count);
            StatusUpdate inside = mStatus.Updates[0];
            Assert.Equal("A;Yes", inside.Condition);
            Assert.Equal(5.0, inside.Value);
            Assert.Equal(10.0, inside.UpperLimit);
            Assert.Equal(0.0, inside.LowerLimit);
            Assert.Equal(CalTestStatusEnum.PASS, inside.Status);
            Assert.Equal("A;Yes", mStatus.Updates[1].Condition);
            Assert.Equal(CalTestStatusEnum.FAIL, mStatus.Updates[1].Status);
            StatusUpdate noLimit = mStatus.Updates[2];
            Assert.Equal("B;No", noLimit.Condition);
            Assert.Equal(double.PositiveInfinity, noLimit.UpperLimit);
            Assert.Equal(double.NegativeInfinity, noLimit.LowerLimit);
            Assert.Equal(CalTestStatusEnum.PASS, noLimit.Status);
        }

        [Fact]
        public void PanelShowsTheFlagsWithTheFirstValueSelected()
        {
            M9430xCalibrationModule module = Host(null, null);
            MeasurementPropertiesControl panel = Assert.IsType<MeasurementPropertiesControl>(module.Panels["Meas Properties"]);

            Assert.Same(module, panel.ParentModule);
            Assert.Same(panel, module.Panels["Meas Properties"]);
            // The module has two flags, and each one adds a label followed by a drop-down list,
            // giving four controls in that order. That is why the labels sit at even indexes and
            // the lists at odd ones.
            Assert.Equal(4, panel.Controls.Count);
            Assert.Equal("LF Channel", panel.Controls[0].Text);
            Assert.Equal("Need AdpterLoss Comp", panel.Controls[2].Text);
            ComboBox channel = (ComboBox)panel.Controls[1];
            ComboBox compensation = (ComboBox)panel.Controls[3];
            Assert.Equal(ComboBoxStyle.DropDownList, channel.DropDownStyle);
            Assert.Equal(new object[] { "A", "B" }, ItemsOf(channel));
            Assert.Equal(new object[] { "No", "Yes" }, ItemsOf(compensation));
            // Each list starts on its first value, "A" and "No", because the panel selects index 0
            // when the module is set.
            Assert.Equal("A", channel.SelectedItem);
            Assert.Equal("No", compensation.SelectedItem);
        }

        private static object[] ItemsOf(ComboBox box)
        {
            // The items are copied into an array so that xUnit can compare them in order with the
            // expected values.
            object[] items = new object[box.Items.Count];
            box.Items.CopyTo(items, 0);
            return items;
        }

        [Fact]
        public void OffersNoOperationWithoutAlgorithmClasses()
        {
            M9430xCalibrationModule module = Host(null, null);
            // The module's assembly has no classes marked as algorithms, so no operation is
            // offered. The group name is still the module's class name.
            Assert.Empty(module.GetOperations());
            Assert.Equal("M9430xCalibrationModule", module.GetOperationGroupName(12));
        }

        [Fact]
        public void LogHeaderAndFooterDescribeTheMeasurement()
        {
            M9430xCalibrationModule module = Host("Maker,MODEL,SN1,FW1", "");
            M9430xCalibrationBase measurement = new M9430xCalibrationBase();
            measurement.OperationNumber = 12;
            measurement.OperationName = "Power Check";
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            // Console output is captured here because the module writes its log lines there. It is
            // restored in finally so that a throwing call does not leave later output redirected.
            Console.SetOut(log);
            try
            {
                module.WriteLogfileHeader(measurement);
                module.WriteLogfileFooter(measurement, CalTestStatusEnum.FAIL);
            }
            finally
            {
                Console.SetOut(stdout);
            }

            string text = log.ToString();
            Assert.Contains("Start Timestamp:", text);
            Assert.Contains("Logfile Name:       M9430xCalibrationModule0012Log.txt", text);
            // The newline checks that the module name ends at this point, so a longer name would
            // not match.
            Assert.Contains("Module Name:        M9430xCalibration" + Environment.NewLine, text);
            Assert.Contains("Module Description: M9430x calibration module", text);
            Assert.Contains("Test Name:          Power Check", text);
            Assert.Contains("Instrument Model:   MODEL", text);
            Assert.Contains("Instrument SN:      SN1", text);
            Assert.Contains("Instrument FW Rev:  FW1", text);
            Assert.Contains("Elapsed Time:", text);
            // The footer is written last, so the status line ends the captured text.
            Assert.EndsWith("Cal/Test Status:    FAIL" + Environment.NewLine, text);
        }

        [Fact]
        public void SubModuleServiceUsesTheModulesEquipmentAndIsDisposed()
        {
            M9430xCalibrationModule module = Host(null, null);
            SubModuleService service = (SubModuleService)module.GetService(typeof(SubModuleService));

            // The module answers with its own subclass, built on the same equipment service it was
            // given.
            Assert.IsType<WrapperServices.SubModuleService>(service);
            Assert.Same(mEquipment, service.EquipmentService);
            // Component raises Disposed when it is disposed, so this handler shows that disposing
            // the module also disposes the sub-module service.
            service.Disposed += OnSubModuleServiceDisposed;
            module.Dispose();
            Assert.True(mSubModuleServiceDisposed);
        }

        private void OnSubModuleServiceDisposed(object sender, EventArgs e)
        {
            mSubModuleServiceDisposed = true;
        }
    }
}
