// Stand-in for the host test executive's base types: the module base that the host drives, the
// measurement base and the results adapter base.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.CalTest.Common.Services;
using Agilent.CalTest.ModuleCommon;
using Agilent.TMDeveloper.ComponentModel;
using Agilent.TMDeveloper.ComponentModel.Services.Runtime;

namespace Agilent.CalTest.Common.BaseTypes
{
    public abstract class TmrCalTestModule : CalTestModule
    {
        protected abstract List<TmrResultsAdapter> ResultsAdapters { get; }
        public abstract Dictionary<string, Control> Panels { get; }
        public abstract Dictionary<string, List<string>> ExpectedFlagsAndValues { get; }
        protected abstract SubModuleService SubModuleService { get; }
        protected abstract Dictionary<int, CalTestAlgorithmAttribute> GetAllPossibleAlgorithms();
        public abstract void WriteLogfileHeader(TmrMeasurementModule measurement);
        public abstract void WriteLogfileFooter(TmrMeasurementModule measurement, CalTestStatusEnum outcome);

        /// <summary>
        /// Every operation is kept.
        /// </summary>
        protected virtual bool FilterOperations(CalTestAlgorithmAttribute info, Type t)
        {
            return true;
        }

        public virtual string GetOperationGroupName(int operationID)
        {
            return GetType().Name;
        }

        /// <summary>
        /// The operations the host offers: every possible algorithm that FilterOperations keeps.
        /// </summary>
        public List<CalTestAlgorithmAttribute> GetOperations()
        {
            List<CalTestAlgorithmAttribute> operations = new List<CalTestAlgorithmAttribute>();
            foreach (CalTestAlgorithmAttribute info in GetAllPossibleAlgorithms().Values)
            {
                if (FilterOperations(info, info.Type))
                    operations.Add(info);
            }
            return operations;
        }

        /// <summary>
        /// Hands the module's results adapters to the host's results manager.
        /// </summary>
        public void AttachResults(ResultsManager resultsManager)
        {
            foreach (TmrResultsAdapter adapter in ResultsAdapters)
            {
                adapter.Module = this;
                resultsManager.Add(adapter);
            }
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(SubModuleService))
                return SubModuleService;
            return base.GetService(serviceType);
        }
    }

    public class TmrMeasurementModule
    {
        private int mOperationNumber;
        private string mOperationName = "";

        public int OperationNumber
        {
            get { return mOperationNumber; }
            set { mOperationNumber = value; }
        }

        public string OperationName
        {
            get { return mOperationName; }
            set { mOperationName = value; }
        }
    }

    /// <summary>
    /// Receives the results a measurement publishes and reports them to the status service.
    /// </summary>
    public class TmrResultsAdapter
    {
        protected IStatusService mStatus;
        private TmrCalTestModule mModule;

        public TmrResultsAdapter(IStatusService status)
        {
            mStatus = status;
        }

        public TmrCalTestModule Module
        {
            get { return mModule; }
            set { mModule = value; }
        }

        public virtual void ResultsStarted(ResultsManager resultsManager, string resultsFieldPath)
        {
        }

        public virtual void ResultsPublished(ResultsManager resultsManager, string resultsFieldPath, ResultField resultsField)
        {
        }
    }
}
