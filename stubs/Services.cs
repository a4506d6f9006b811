// Stand-in for the host test executive's services: status reporting and the sub-module service.
using System.Collections.Generic;
using System.ComponentModel;
using Agilent.CalTest.Common.BaseTypes;
using Agilent.CalTest.ModuleCommon;

namespace Agilent.CalTest.Common.Services
{
    public interface IStatusService
    {
        void UpdateConditionStatus(TmrCalTestModule module, string condition, double value, double upperLimit, double lowerLimit, CalTestStatusEnum status);
    }

    /// <summary>
    /// One status update as the module reported it.
    /// </summary>
    public class StatusUpdate
    {
        private string mCondition;
        private double mValue;
        private double mUpperLimit;
        private double mLowerLimit;
        private CalTestStatusEnum mStatus;

        public StatusUpdate(string condition, double value, double upperLimit, double lowerLimit, CalTestStatusEnum status)
        {
            mCondition = condition;
            mValue = value;
            mUpperLimit = upperLimit;
            mLowerLimit = lowerLimit;
            mStatus = status;
        }

        public string Condition { get { return mCondition; } }
        public double Value { get { return mValue; } }
        public double UpperLimit { get { return mUpperLimit; } }
        public double LowerLimit { get { return mLowerLimit; } }
        public CalTestStatusEnum Status { get { return mStatus; } }

        public override string ToString()
        {
            return string.Format("{0}: {1} in [{2}, {3}] {4}", mCondition, mValue, mLowerLimit, mUpperLimit, mStatus);
        }
    }

    /// <summary>
    /// The host's status service: keeps every update, in order.
    /// </summary>
    [DesignerCategory("Code")]
    public class StatusService : Component, IStatusService
    {
        private List<StatusUpdate> mUpdates = new List<StatusUpdate>();

        public List<StatusUpdate> Updates
        {
            get { return mUpdates; }
        }

        public void UpdateConditionStatus(TmrCalTestModule module, string condition, double value, double upperLimit, double lowerLimit, CalTestStatusEnum status)
        {
            mUpdates.Add(new StatusUpdate(condition, value, upperLimit, lowerLimit, status));
        }
    }

    /// <summary>
    /// Gives sub-modules the equipment service it is built on.
    /// </summary>
    [DesignerCategory("Code")]
    public class SubModuleService : Component
    {
        private IEquipmentService mEquipmentService;

        public SubModuleService(IEquipmentService eqService)
        {
            mEquipmentService = eqService;
        }

        public IEquipmentService EquipmentService
        {
            get { return mEquipmentService; }
        }
    }
}
