/*
 * Builds a form panel with one editor per custom parameter that is visible in the worker's current
 * expert mode, laid out as labelled items in this layout control. Each editor is data-bound to the
 * parameter's Value property, so edits go straight back into the parameter objects passed in. The
 * chosen editor depends on the parameter's control type: a masked text box, a check box, or a
 * combo box the user can pick from but not type into. Read-only parameters still get an editor,
 * but it is disabled.
 */
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Common.App.Anl.ImportTool
{
    class CustomParameterControl : LayoutControl
    {
        public CustomParameterControl(IEnumerable<BindCustomParameter> customParameterList)
        {
            // Fills the host so the generated layout uses all the space it is given.
            Dock = DockStyle.Fill;
            foreach (var parameter in customParameterList)
            {
                // Visibility is checked once, at construction, against the shared worker's expert
                // mode; changing the mode later does not add or remove editors here.
                if (parameter.IsVisible(Worker.GetWorkerInstance().ExpertMode))
                {
                    // Layout caption defaults to the parameter caption; the check-box branch
                    // replaces it.
                    var strCaption = parameter.Caption;
                    BaseControl ctrl = null;
                    switch (parameter.ParamControlType)
                    {
                        case BindCustomParameter.ControlType.TextBox:
                            // The mask comes from the parameter and is also used for display, so
                            // stored values appear formatted the same way they are entered.
                            ctrl = new TextEdit
                            {
                                DataBindings =
                                {
                                    new Binding("EditValue", parameter, "Value")
                                },
                                Properties =
                                {
                                    Mask =
                                    {
                                        EditMask = parameter.FormatString,
                                        MaskType = parameter.FormatType,
                                        UseMaskAsDisplayFormat = true
                                    }
                                }
                            };
                            break;
                        case BindCustomParameter.ControlType.CheckBox:
                            ctrl = new CheckEdit
                            {
                                DataBindings =
                                    {
                                        new Binding("Checked", parameter, "Value")
                                    }
                            };
                            // A check box carries its own caption, so the layout label is set to a
                            // single space and the text does not show twice.
                            ctrl.Text = parameter.Caption;
                            strCaption = " ";
                            break;
                        case BindCustomParameter.ControlType.ComboBox:
                            ComboBoxEdit comboBoxEdit = new ComboBoxEdit();
                            comboBoxEdit.Properties.Items.AddRange(parameter.ComboItems);
                            comboBoxEdit.DataBindings.Add("EditValue", parameter, "Value");
                            // Items come only from the parameter's combo item list; typing is
                            // disabled so the bound value is always one of them.
                            comboBoxEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                            ctrl = comboBoxEdit;
                            break;
                    }

                    // A control type that matches no case leaves ctrl null, and that parameter is
                    // skipped without a layout item.
                    if (null != ctrl)
                    {
                        ctrl.Enabled = !parameter.ReadOnly;
                        // Sharing this control's style keeps all generated editors looking the
                        // same.
                        ctrl.StyleController = this;
                        this.Controls.Add(ctrl);
                        LayoutControlItem ctrlToAdd = new LayoutControlItem();
                        ctrlToAdd.Control = ctrl;
                        ctrlToAdd.Text = strCaption;
                        // Items are appended in input order, so parameters appear in the order the
                        // enumerable yields them.
                        this.Root.Add(ctrlToAdd);
                    }
                }
            }
        }
    }
}
