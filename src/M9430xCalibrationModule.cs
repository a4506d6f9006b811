/*
 * Defines the calibration module the test framework loads: it supplies results adapters, UI
 * panels, expected flags, the algorithm list and services, and writes the header and footer of
 * each operation's logfile. Most members build their object on first access and return the same
 * one afterwards. GetService creates a DUTInfoService on demand and adds it to the module's
 * components, so the instrument is queried once and later requests reuse it. WriteLogfileHeader
 * saves the start time that WriteLogfileFooter subtracts to get the elapsed time, so the header
 * has to be written first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Agilent.Apa.MfgTools.MfgUtils;
using Agilent.CalTest.Common;
using Agilent.CalTest.Common.BaseTypes;
using Agilent.CalTest.Common.Services;
using Agilent.CalTest.ModuleCommon;
using Agilent.CalTest.M9430xCalibration.Measurements;
using System.Reflection;
using Agilent.CalTest.Modules.M9430xCalibration.WrapperServices;
using System.Windows.Forms;

namespace Agilent.CalTest.Modules.M9430xCalibration
{
    [DesignerCategory("Code")]
    public class M9430xCalibrationModule : TmrCalTestModule
    {
        #region Constructor
        public M9430xCalibrationModule()
        {
        }
        #endregion Constructor

        private M9430xCalRecordResultsAdapter mResultsAdapter;
        private List<TmrResultsAdapter> mResultsAdapters;

        /// <summary>
        /// The list and the record adapter are each created on first read; the Contains check stops
        /// later reads from adding the same adapter a second time.
        /// </summary>
        protected override List<TmrResultsAdapter> ResultsAdapters
        {
            get
            {
                if (mResultsAdapters == null)
                    mResultsAdapters = new List<TmrResultsAdapter>();

                if (mResultsAdapter == null)
                    mResultsAdapter = new M9430xCalRecordResultsAdapter((IStatusService)GetService(typeof(IStatusService)));

                if (!mResultsAdapters.Contains(mResultsAdapter))
                    mResultsAdapters.Add(mResultsAdapter);

                return mResultsAdapters;
            }
        }

        private Dictionary<string, Control> mPanels = null;
        /// <summary>
        /// The dictionary and its single properties control are built on the first read, and the
        /// control gets this module as ParentModule; later reads return the same control instance.
        /// </summary>
        public override Dictionary<string, Control> Panels
        {
            get
            {
                if (mPanels == null)
                {
                    mPanels = new Dictionary<string, Control>();

                    MeasurementPropertiesControl mpc = new MeasurementPropertiesControl();
                    mPanels.Add("Meas Properties", mpc);

                    mpc.ParentModule = this;
                }
                return mPanels;
            }
        }

        private Dictionary<string, List<string>> mExpectedFlagsAndValues = null;
        /// <summary>
        /// Maps each flag name to its allowed values and is built once on first read: LF Channel
        /// takes A or B, and the adapter-loss flag takes No or Yes.
        /// </summary>
        public override Dictionary<string, List<string>> ExpectedFlagsAndValues
        {
            get
            {
                if (mExpectedFlagsAndValues == null)
                {
                    mExpectedFlagsAndValues = new Dictionary<string, List<string>>();
                    mExpectedFlagsAndValues.Add("LF Channel", new List<string>(new string[] { "A", "B" }));
                    mExpectedFlagsAndValues.Add("Need AdpterLoss Comp", new List<string>(new string[] { "No", "Yes" }));
                }
                return mExpectedFlagsAndValues;
            }
        }

        /// <summary>
        /// Scans every type in the assembly that holds M9430xCalibrationBase for a
        /// CalTestAlgorithmAttribute, inherited ones included, and keys each match by its operation
        /// number.
        /// </summary>
        protected override Dictionary<int, CalTestAlgorithmAttribute> GetAllPossibleAlgorithms()
        {
            Dictionary<int, CalTestAlgorithmAttribute> algs = new Dictionary<int, CalTestAlgorithmAttribute>();

            Assembly assembly = Assembly.GetAssembly(typeof(M9430xCalibrationBase));

            foreach (Type t in assembly.GetTypes())
            {
                object[] attributes = t.GetCustomAttributes(typeof(CalTestAlgorithmAttribute), true);

                if (attributes.Length > 0)
                {
                    // Only the first attribute of a type is used, and it is given that type so
                    // each operation number leads to its class. When two types share an operation
                    // number, the first one met in GetTypes order is kept and the other is
                    // skipped.
                    CalTestAlgorithmAttribute info = (CalTestAlgorithmAttribute)attributes[0];
                    info.Type = t;
                    if (!algs.ContainsKey(info.OperationNumber))
                    {
                        algs.Add(info.OperationNumber, info);
                    }
                }
            }

            return algs;
        }

        public override string GetOperationGroupName(int operationID)
        {
            return base.GetOperationGroupName(operationID);
        }

        protected override bool FilterOperations(CalTestAlgorithmAttribute info, Type t)
        {
            return base.FilterOperations(info, t);
        }

        private Agilent.CalTest.Common.Services.SubModuleService mSubModuleService;
        /// <summary>
        /// The local wrapper around the equipment service is created on first use; Dispose releases
        /// it only if this getter has run.
        /// </summary>
        protected override Agilent.CalTest.Common.Services.SubModuleService SubModuleService
        {
            get
            {
                if (mSubModuleService == null)
                {
                    mSubModuleService = new WrapperServices.SubModuleService(
                        (IEquipmentService)GetService(typeof(IEquipmentService)));
                }
                return mSubModuleService;
            }
        }

        /// <summary>
        /// Only IDUTInfoService is handled here. The method first reuses any component in
        /// ComponentList that implements it; otherwise it constructs a DUTInfoService, which
        /// queries the instrument at once, and adds it so the next call finds it. Every other
        /// service type goes to the base lookup.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            IComponent match = null;
            if (serviceType == typeof(IDUTInfoService))
            {
                if (ComponentList.Count > 0)
                {
                    foreach (IComponent cmp in ComponentList)
                    {
                        if (serviceType.IsAssignableFrom(cmp.GetType()))
                        {
                            match = cmp;
                            break;
                        }
                    }
                }
                if (match == null)
                {
                    match = new DUTInfoService(this);
                    Add(match);
                }
            }
            else
                match = (IComponent)base.GetService(serviceType);

            return match;
        }

        #region IDisposable Members
        public override void Dispose()
        {
            // The base is disposed first, and then the sub-module service, which this class
            // creates itself.
            base.Dispose();

            if (mSubModuleService != null)
                mSubModuleService.Dispose();
        }
        #endregion IDisposable Members

        /// <summary>
        /// Set by WriteLogfileHeader and read by WriteLogfileFooter; it holds the start of the most
        /// recent header.
        /// </summary>
        DateTime mStartTime;

        public override void WriteLogfileHeader(TmrMeasurementModule measurement)
        {
            mStartTime = DateTime.Now;
            string logString;

            // Every header line is written at MAXLOGGING verbosity, with its label left-aligned in
            // a 20-character column by the {0,-20} format.
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, string.Format("\n{0,-20}{1} {2}",
                "Start Timestamp: ",
                mStartTime.ToLongTimeString(),
                mStartTime.ToShortDateString()));

            // The logfile name is the class name, then the operation number padded to four digits,
            // then "Log.txt"; for this class and operation 12 that gives
            // M9430xCalibrationModule0012Log.txt.
            logString = string.Format("{0,-20}{1}{2:d4}Log.txt",
                "Logfile Name: ",
                this.GetType().Name,
                measurement.OperationNumber);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);

            logString = string.Format("{0,-20}{1}",
                        "Module Name: ",
                        measurement.GetType().Assembly.GetName().Name);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);

            logString = string.Format("{0,-20}{1}",
                "Module Version: ",
                measurement.GetType().Assembly.GetName().Version.ToString());
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);

            // Takes the first AssemblyDescriptionAttribute of the measurement's assembly, so that
            // assembly has to declare one or the [0] index throws.
            AssemblyDescriptionAttribute descriptor = (AssemblyDescriptionAttribute)measurement.GetType().Assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0];
            logString = string.Format("{0,-20}{1}",
                "Module Description: ",
                descriptor.Description);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);


            logString = string.Format("{0,-20}{1}",
                "Test Name: ",
                measurement.OperationName);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);

            // Asking for the DUT service here may create it and query the instrument while the
            // first header is written; model, serial number and firmware revision are empty
            // strings if no DUT device was found.
            IDUTInfoService dutInfo = (IDUTInfoService)GetService(typeof(IDUTInfoService));
            logString = string.Format("{0,-20}{1}", "Instrument Model: ", dutInfo.ModelNumber);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);
            logString = string.Format("{0,-20}{1}", "Instrument SN: ", dutInfo.SerialNumber);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);
            logString = string.Format("{0,-20}{1}", "Instrument FW Rev: ", dutInfo.FWRevision);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString);
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, "");

        }

        public override void WriteLogfileFooter(TmrMeasurementModule measurement, CalTestStatusEnum outcome)
        {
            string logString;
            DateTime stopTime = DateTime.Now;
            // The elapsed time is measured from the start time saved by the last
            // WriteLogfileHeader call.
            TimeSpan duration = stopTime - mStartTime;

            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, string.Format("\n{0,-20}{1} {2}",
                "Stop Timestamp: ",
                stopTime.ToLongTimeString(),
                stopTime.ToShortDateString()));
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, string.Format("{0,-20}{1}",
                "Elapsed Time:",
                duration.ToString()));
            logString = string.Format("{0,-20}", "Cal/Test Status: ");
            // The outcome is upper-cased and appended after the padded label, e.g. "Cal/Test
            // Status:   PASS".
            LoggingUtils.WriteTextBasedOnVerbosity(LogVerbosityEnum.MAXLOGGING, logString + outcome.ToString().ToUpper());
        }
    }
}
