/*
 * Subclasses the common SubModuleService without adding behavior; the constructor only hands the
 * equipment service to the base class.
 */
using System.ComponentModel;
using Agilent.CalTest.ModuleCommon;
using Agilent.Etms.Drivers.Interfaces;

namespace Agilent.CalTest.Modules.M9430xCalibration.WrapperServices
{
    [DesignerCategory("Code")]
    public class SubModuleService : Agilent.CalTest.Common.Services.SubModuleService
    {
        public SubModuleService(IEquipmentService eqService)
            : base(eqService)
        {
        }
    }
}
