using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.CalTest.Common.BaseTypes;

namespace Agilent.CalTest.M9430xCalibration.Measurements
{
    /// <summary>
    /// The "Meas Properties" panel: each of the module's flags with a choice of its values.
    /// </summary>
    [DesignerCategory("Code")]
    public class MeasurementPropertiesControl : UserControl
    {
        private TmrCalTestModule mParentModule;

        /// <summary>
        /// Setting the module lays out a label and a drop-down list for each of its flags, the
        /// first value selected.
        /// </summary>
        public TmrCalTestModule ParentModule
        {
            get { return mParentModule; }
            set
            {
                mParentModule = value;
                Controls.Clear();
                int top = 8;
                foreach (KeyValuePair<string, List<string>> flag in mParentModule.ExpectedFlagsAndValues)
                {
                    Label name = new Label();
                    name.Text = flag.Key;
                    name.SetBounds(8, top + 3, 150, 20);
                    ComboBox values = new ComboBox();
                    values.DropDownStyle = ComboBoxStyle.DropDownList;
                    values.Items.AddRange(flag.Value.ToArray());
                    values.SetBounds(160, top, 120, 21);
                    values.SelectedIndex = 0;
                    Controls.Add(name);
                    Controls.Add(values);
                    top += 28;
                }
            }
        }
    }
}
