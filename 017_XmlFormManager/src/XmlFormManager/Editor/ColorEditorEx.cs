/*
 * Extends the designer color drop-down so a property grid can pick a color, with an optional alpha
 * slider. ColorEditorEx.EditValue builds a panel that holds the framework's internal color picker,
 * wrapped by ColourUIEx through reflection, plus a TrackBar when transparency is enabled. It then
 * calls Start, shows the panel as a drop-down, reads the picked color and calls End. ColourUIEx
 * looks up the non-public nested ColorUI type and its Start, End, Value and lbCommon members in
 * its constructor. Valid reports whether all of them were found, and each wrapper member does
 * nothing when it is false.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Drawing;
namespace XmlFormManager.Editor
{
     #region  Color Editors
    public class ColorEditorEx : System.Drawing.Design.ColorEditor
    {
        /// <summary>
        /// When true, EditValue adds a 0–255 alpha slider; when false, any picked color comes back
        /// fully opaque.
        /// </summary>
        bool bTransparency;
        
        public ColorEditorEx(bool trans)
            : base()
        {
            this.bTransparency = trans;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc != null)
            {
                // This is a direct cast, so value must be a boxed Color or an InvalidCastException
                // is thrown.
                Color c = (Color)value;
                ColourUIEx colorUI = new ColourUIEx(this);
                if (colorUI.Valid == false)
                {
                    // Falls back to the stock editor when any reflected member could not be found.
                    return base.EditValue(context, provider, value);
                }

                // Transparent is dropped from the common list because alpha is set by the slider
                // or forced to 255.
                colorUI.RemoveTransparency();

                using (Panel panel = new Panel())
                {

                    panel.Size = new Size(210, 450);
                    colorUI.Control.Dock = DockStyle.Fill;
                    colorUI.Control.Location = new Point(0, 45);
                    colorUI.Control.Size = new Size(210, 405);
                    panel.Controls.Add(colorUI.Control);
                    TrackBar tb = null;
                    if (bTransparency)
                    {
                        tb = new TrackBar();
                        tb.BeginInit();
                        tb.Dock = DockStyle.Top;
                        tb.Location = new System.Drawing.Point(0, 0);
                        tb.Maximum = 255;
                        tb.Minimum = 0;
                        tb.TabIndex = 1;
                        tb.TickStyle = TickStyle.None;
                        tb.AutoSize = false;
                        tb.Size = new System.Drawing.Size(210, 25);

                        // The slider starts at the current alpha; for example, a color with A=128
                        // puts the thumb near the middle.
                        tb.Value = c.A;

                        tb.EndInit();
                        panel.Controls.Add(tb);
                    }

                    // The picker gets the color with alpha forced to 255, so it is shown without
                    // transparency.
                    colorUI.Start(edSvc, Color.FromArgb(255, c));

                    edSvc.DropDownControl(panel);
                    // Value is replaced only when the picker reports a non-empty color; otherwise
                    // the incoming value is returned unchanged.
                    if ((Color)colorUI.Value != Color.Empty)
                    {
                        if (tb != null)
                        {
                            // Combines the slider alpha with the picked RGB; for example, alpha
                            // 100 with Red gives ARGB(100,255,0,0).
                            value = Color.FromArgb(tb.Value, (Color)colorUI.Value);
                        }
                        else
                        {
                            value = Color.FromArgb(255, (Color)colorUI.Value);
                        }
                    }
                    // End is called after the drop-down closes, pairing with the earlier Start.
                    colorUI.End();
                }
            }
            return value;
        }
    }
    public class ColourUIEx
    {
        MethodInfo oStartMethod;
        MethodInfo oEndMethod;
        PropertyInfo oValueProperty;
        FieldInfo oCommonListboxField;
        /// <summary>
        /// A shared empty argument array for invoking the parameterless End.
        /// </summary>
        static object[] EmtyArgs = new object[]{};
        public ColourUIEx(System.Drawing.Design.ColorEditor parent)
        {
            Parent = parent;
            ControlType = null;
            Control = null;

            // If the nested type is not found, Control stays null and Valid is false.
            ControlType = typeof(System.Drawing.Design.ColorEditor).GetNestedType("ColorUI", BindingFlags.NonPublic | BindingFlags.CreateInstance);
            if (ControlType != null)
            {
                // The ColorUI instance is built with the owning editor as its only constructor
                // argument.
                Control = Activator.CreateInstance(ControlType, new object[] {
                                Parent
                            }) as Control;

                oStartMethod = ControlType.GetMethod("Start");
                oEndMethod = ControlType.GetMethod("End");
                oValueProperty = ControlType.GetProperty("Value");
                // lbCommon is the private list of common colors that RemoveTransparency edits.
                oCommonListboxField = ControlType.GetField("lbCommon", BindingFlags.Instance | BindingFlags.NonPublic);
            }
        }

        public void Start(IWindowsFormsEditorService svc, object value)
        {
            if (Valid)
            {
                oStartMethod.Invoke(Control, new object[] { svc, value });
            }
        }

        public void End()
        {
            if (Valid)
            {
                oEndMethod.Invoke(Control, EmtyArgs);
            }
        }

        public void RemoveTransparency()
        {
            if (Valid)
            {
                // The as-cast gives null if the field holds something other than a ListBox, and
                // then nothing is removed.
                ListBox items = oCommonListboxField.GetValue(Control) as ListBox;
                if (items != null)
                    items.Items.Remove(Color.Transparent);
            }
        }


        public bool Valid
        {
            get
            {
                // All six must be non-null, and the check runs on every call rather than being
                // cached.
                if (Control == null || ControlType == null || oStartMethod == null || oEndMethod == null || oValueProperty == null || oCommonListboxField == null)
                    return false;
                return true;
            }
        }

        public ColorEditor Parent
        {
            get;
            protected set;
        }

        public Control Control
        {
            get;
            protected set;
        }

        public Type ControlType
        {
            get;
            protected set;
        }

        public object Value
        {
            get
            {
                if (Valid)
                {
                    return oValueProperty.GetValue(Control, null);
                }
                // Returns Color.Empty when invalid, which EditValue treats as no selection.
                return Color.Empty;
            }
        }
    }

    #endregion
}
