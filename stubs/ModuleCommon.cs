// Stand-in for the host test executive's module framework: the module base, its services'
// interfaces and the host's equipment service. Only what the module calls is here.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Agilent.CalTest.ModuleCommon
{
    public enum CalTestStatusEnum
    {
        PASS,
        FAIL
    }

    /// <summary>
    /// Marks a measurement class as an operation of its module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CalTestAlgorithmAttribute : Attribute
    {
        private int mOperationNumber;
        private Type mType;

        public int OperationNumber
        {
            get { return mOperationNumber; }
            set { mOperationNumber = value; }
        }

        public Type Type
        {
            get { return mType; }
            set { mType = value; }
        }
    }

    public interface IEquipmentService
    {
        object GetDevice(string name, Type deviceType);
    }

    public interface IDUTInfoService
    {
        bool DevicePresent(string deviceName);
        bool OptionPresent(string optionString);
        string ModelNumber { get; }
        string FWRevision { get; }
        string SerialNumber { get; }
    }

    [DesignerCategory("Code")]
    public class CalTestService : Component
    {
    }

    /// <summary>
    /// The host's equipment service: devices registered by name.
    /// </summary>
    [DesignerCategory("Code")]
    public class EquipmentService : Component, IEquipmentService
    {
        private Dictionary<string, object> mDevices = new Dictionary<string, object>();

        public void Add(string name, object device)
        {
            mDevices[name] = device;
        }

        /// <summary>
        /// Gives the device under that name when it is of that type, else null.
        /// </summary>
        public object GetDevice(string name, Type deviceType)
        {
            object device;
            if (mDevices.TryGetValue(name, out device) && deviceType.IsInstanceOfType(device))
                return device;
            return null;
        }
    }

    /// <summary>
    /// The host's module base: the host hands its services to a module by adding them.
    /// </summary>
    public class CalTestModule : IDisposable
    {
        private List<IComponent> mComponentList = new List<IComponent>();

        protected List<IComponent> ComponentList
        {
            get { return mComponentList; }
        }

        public void Add(IComponent component)
        {
            mComponentList.Add(component);
        }

        /// <summary>
        /// Answers with the first held component of that type, or null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            foreach (IComponent component in mComponentList)
            {
                if (serviceType.IsInstanceOfType(component))
                    return component;
            }
            return null;
        }

        public virtual void Dispose()
        {
            foreach (IComponent component in mComponentList)
                component.Dispose();
        }
    }
}
