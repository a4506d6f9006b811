/*
 * Reads identity and option data from the instrument under test once, at construction, and serves
 * it through read-only members. The constructor asks the module's equipment service for the device
 * named DUT as a direct I/O channel. It sends the *IDN? query and splits the comma-separated
 * reply, then sends the option query and keeps that reply in upper case. If no device is found,
 * every string stays empty and DevicePresent returns false.
 */
using System;
using System.ComponentModel;
using Agilent.CalTest.ModuleCommon;
using Agilent.Etms.Drivers.Interfaces;

namespace Agilent.CalTest.Modules.M9430xCalibration
{
    /// <summary>
    /// Service to get DUT information from Agilent Pro.
    /// </summary>
    [DesignerCategory("Code")]
    public class DUTInfoService : CalTestService, IDUTInfoService
    {
        private IDirectIO mDirectIO;
        private string mOptions = "";

        private string mModelNumber = "";
        private string mFwRevision = "";
        private string mSerialNumber = "";

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DUTInfoService(CalTestModule loadedModule)
        {
            IEquipmentService equipmentService = (IEquipmentService)loadedModule.GetService(typeof(IEquipmentService));
            mDirectIO = (IDirectIO)equipmentService.GetDevice("DUT", typeof(IDirectIO));
            if (mDirectIO != null)
            {
                string reply = "";
                mDirectIO.WriteDevice("*IDN?");
                mDirectIO.ReadDevice(ref reply);
                string[] idnFields = reply.Split(",".ToCharArray());
                // In a standard *IDN? reply the fields are manufacturer, model, serial number and
                // firmware revision, so indexes 1, 3 and 2 are read here; a reply with too few
                // fields makes the index throw, and the catch leaves that value empty instead.
                try { mModelNumber = idnFields[1].Trim(); } catch { mModelNumber = ""; }
                try { mFwRevision = idnFields[3].Trim(); } catch { mFwRevision = ""; }
                try { mSerialNumber = idnFields[2].Trim(); } catch { mSerialNumber = ""; }

                reply = "";
                mDirectIO.WriteDevice("DIAG:INFO:OPT?");
                mDirectIO.ReadDevice(ref reply);
                mOptions = reply.ToUpper();
            }
        }
        #endregion

        #region IDUTInfoService Members
        public virtual bool DevicePresent(string deviceName)
        {
            if (mDirectIO == null)
                return false;
            else
                return true;
        }

        public virtual bool OptionPresent(string optionString)
        {
            // Both sides are upper-cased, so the test ignores case; it is a plain substring search
            // of the option reply, e.g. "b10" is found in "B05,B10".
            if (mOptions.Contains(optionString.ToUpper()))
                return true;
            else
                return false;
        }
        
        public virtual string ModelNumber
        { get { return mModelNumber; } }

        public virtual string FWRevision
        { get { return mFwRevision; } }

        public virtual string SerialNumber
        { get { return mSerialNumber; } }

        #endregion
    }
}
