/*
 * Describes a named script segment of a Prototype and turns it into XML in two ways: AddScriptXml
 * emits a "segment" element when Include is set, while Write and Read persist the settings under a
 * "script" element. CodeScript adds an AutoGenerate mode. When that mode is C, Fortran or MATLAB,
 * AddScriptXml calls a Generate method. That method builds a parameter list from the parent's
 * ports, writes boilerplate into writers obtained from the Documents collection by a path under
 * Resources, and returns a calling snippet that becomes the segment's CDATA body. Parent must be
 * set before any Generate call, since every path and routine name is built from Parent.Name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Diagnostics.Contracts;

namespace ComponentWizard
{
    /// <summary>
    /// ScriptConverter is the TypeConverter that property grids use when showing Script values.
    /// </summary>
    [TypeConverter(typeof(ScriptConverter))]
    class Script
    {
        /// <summary>
        /// Element name written by Write; Read does not check the element name.
        /// </summary>
        public static readonly String TAG = "script";
        /// <summary>
        /// Name is set only here, because Read restores nothing but Include.
        /// </summary>
        public Script(Prototype parent, String name, bool include, String desc)
        {
            Name = name;
            Include = include;
            Parent = parent;
            HelpDescription = desc;
        }
        public virtual void AddScriptXml(XmlElement xml, XmlDocument doc, Documents documents)
        {
            if (Include)
            {
                XmlElement seg = doc.CreateElement("segment");
                seg.SetAttribute("name", Name);
                // The empty CDATA section gives the segment a body even though nothing is
                // generated for a plain Script.
                seg.AppendChild(doc.CreateCDataSection(String.Empty));
                xml.AppendChild(seg);
            }
        }
        public virtual XmlElement Write(XmlDocument doc)
        {
            XmlElement xml = doc.CreateElement(TAG);
            Tools.SetAttribute(xml, "name", Name);
            Tools.SetAttribute(xml, "i", Include);
            return xml;
        }
        public virtual void Read(XmlElement xml)
        {
            // GetAttribute returns an empty string when "i" is absent, and Boolean.Parse throws
            // FormatException on that.
            Include = Boolean.Parse(xml.GetAttribute("i"));
        }

        [Browsable(true)]
        [DisplayName("Name")]
        [ReadOnly(true)]
        [Category("Display")]
        [Description("The name of the script (for display purposes only)")]
        public String Name { get; protected set; }

        [Browsable(true)]
        [DisplayName("Include")]
        [Category("Generate")]
        [Description("Set this property to True if it is to be included in the initial creating of the definition.")]
        public bool Include { get; set; }

        [Browsable(false)]
        public Prototype Parent { get; protected set; }

        [Browsable(false)]
        public String HelpDescription { get; protected set; }

    }

    class CodeScript : Script
    {
        public CodeScript(Prototype parent, String name, bool include, String desc)
            : base(parent, name, include, desc)
        {
            // New code scripts start as plain blank segments until the user picks a language.
            AutoGenerate = AutoGenerateType.None;
        }

        public override void AddScriptXml(XmlElement xml, XmlDocument doc, Documents documents)
        {
            if (Include)
            {
                XmlElement seg = doc.CreateElement("segment");
                seg.SetAttribute("name", Name);

                // An AutoGenerate value not matched below leaves the body empty, just like None.
                String data = "";
                switch (AutoGenerate)
                {
                    case AutoGenerateType.None:
                        data = "";
                        break;
                    case AutoGenerateType.AutoC:
                        // Each Generate call also appends to writers held by documents, so calling
                        // AddScriptXml twice writes the boilerplate twice.
                        data = GenerateC(documents);
                        break;
                    case AutoGenerateType.AutoF:
                        data = GenerateF(documents);
                        break;
                    case AutoGenerateType.AutoM:
                        data = GenerateM(documents);
                        break;
                }

                seg.AppendChild(doc.CreateCDataSection(data));
                xml.AppendChild(seg);
            }
        }
        public override XmlElement Write(XmlDocument doc)
        {
            XmlElement xml = base.Write(doc);
            Tools.SetAttribute(xml, "auto", AutoGenerate);
            return xml;
        }
        public override void Read(XmlElement xml)
        {
            base.Read(xml);
            // Enum.Parse throws when "auto" is missing or holds an unknown name, so XML written by
            // the base Write alone cannot be read here.
            AutoGenerate = (AutoGenerateType)Enum.Parse(typeof(AutoGenerateType), xml.GetAttribute("auto"));
        }

        /// <summary>
        /// Generates the C code and its FORTRAN wrapper.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <returns></returns>
        public String GenerateC(Documents documents)
        {
            // The C file and the Fortran file are named after the prototype, not the script, so
            // every script of one prototype gets the same path key. GenerateF uses that same
            // Fortran path.
            String macro_path = Path.Combine("Resources", "C", String.Format("{0}_C.c", Parent.Name));
            String fort_path = Path.Combine("Resources", "FORTRAN", String.Format("{0}.f", Parent.Name));
            List<ParameterType> par = new List<ParameterType>();
            // par is the port list only; it shapes the Fortran wrapper's own signature and the
            // returned call.
            getParameters(par);

            List<ParameterType> par2 = new List<ParameterType>();
            getParameters(par2);
            // The storage array parameters go only into par2, which the C function and its
            // interface use. The braced block that follows is a plain scope, not the if body, so
            // the Fortran section runs either way.
            if (IncludeStorage) getParametersStore(par2);
            {
                //Fortran File 


                FortranWriter writer = documents.Get(fort_path, typeof(FortranWriter)) as FortranWriter;

                writer.WriteLine();
                // The wrapper routine is named {Parent}_{Name}_CI. It declares an interface to the
                // C routine {Parent}_{Name} and forwards the call to it with par2.
                writer.WriteSubroutine(par,this, "{0}_{1}_CI", Parent.Name, Name);
                writer.Indent();
                writer.WriteLine();
                writer.WriteInterface(par2, this, "{0}_{1}", Parent.Name, Name);
                writer.WriteLine();

                writer.WriteComment("Call C Function");
                writer.WriteSubroutineCall(false, par2, "{0}_{1}", Parent.Name, Name);
                writer.WriteLine();

                writer.Unindent();
                writer.WriteLine("END",true);
                writer.WriteLine();
                writer.WriteLine();
            }
            {
                //Macro File
                CWriter writer = documents.Get(macro_path, typeof(CWriter)) as CWriter;

                writer.WriteLine("", true);
                writer.WriteHeader(60, "Function (C) for the {0} function in\nthe {1} definition", Name, Parent.Name);
                // The C signature uses par2, so it matches the interface written into the Fortran
                // file above.
                writer.WriteSubroutine(par2, this, "{0}_{1}", Parent.Name, Name);
                writer.WriteLine("{", true);
                writer.Indent();

                writer.WriteLine();
                writer.WriteComment("TODO: Write Code Here.");
                writer.WriteLine();

                writer.Unindent();
                writer.WriteLine("}", true);

                writer.WriteLine();
                writer.WriteLine();

            }

            {
                // This fresh writer is not taken from documents. Its text is returned to the
                // caller, which places it in the segment, and it calls the _CI wrapper rather than
                // the C routine.
                FortranWriter writer = new FortranWriter();
                writer.WriteHeader(40, "Calling Fortran Wrapper for C");
                writer.WriteSubroutineCall(true, par,"{0}_{1}_CI",Parent.Name,Name);
                return writer.ToString();
            }

            
        }
        /// <summary>
        /// Generates the FORTRAN code.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <returns></returns>
        public String GenerateF(Documents documents)
        {
            String path = Path.Combine("Resources", "FORTRAN", String.Format("{0}.f", Parent.Name));
            List<ParameterType> par = new List<ParameterType>();
            getParameters(par);

            // The Fortran routine here is {Parent}_{Name}, without the _CI suffix, and it is
            // appended to the same prototype-wide .f path that GenerateC uses.
            FortranWriter writer = documents.Get(path, typeof(FortranWriter)) as FortranWriter;

            writer.WriteLine();
            writer.WriteLine();
            writer.WriteSubroutine(par,this ,"{0}_{1}", Parent.Name, Name);
            writer.Indent();
            writer.WriteLine();
            writer.WriteComment("TODO: Write code here.");
            writer.WriteLine();
            writer.Unindent();
            writer.WriteLine("END",true);
            writer.WriteLine();
            writer.WriteLine();

            // Replacing writer makes the returned snippet independent of the file text written
            // above.
            writer = new FortranWriter();
            writer.WriteHeader(40, "Calling Fortran file");
            writer.WriteSubroutineCall(true, par, "{0}_{1}", Parent.Name, Name);
            return writer.ToString();
        }

        /// <summary>
        /// Generates the MATLAB code and its FORTRAN interface.
        /// </summary>
        /// <param name="documents">The documents.</param>
        /// <returns></returns>
        public String GenerateM(Documents documents)
        {

            // Unlike the C and Fortran paths, the MATLAB path includes the script name, giving one
            // .m file per script.
            String path = Path.Combine("Resources", "MatLab", String.Format("{0}_{1}.m", Parent.Name, Name));
            List<ParameterType> par = new List<ParameterType>();
            getParameters(par);

            MatlabWriter writer = (documents.Get(path, typeof(MatlabWriter)) as MatlabWriter);
            

            writer.WriteSubroutine(par, this, "{0}_{1}", Parent.Name, Name);
            writer.Indent();
            writer.WriteLine();
            
            writer.WriteComment("TODO: Add code here");
            writer.WriteLine();

            // The returned Fortran snippet surrounds the MATLAB call. It declares the storage,
            // copies inputs into it, calls MATLAB, copies outputs back, and then moves the
            // storage.
            FortranWriter cwriter = new FortranWriter();
            cwriter.writeStorage(par);
            cwriter.WriteHeader(40, "Move Input parameters to storage arrays");
            for(int index = 0, len = par.Count; index < len; index++)
            {
                // This is a bitwise test, so any parameter whose Direction has the IN bit set is
                // copied into storage.
                if((par[index].Direction & ParameterDir.IN) != 0)
                {
                    cwriter.writeParameterToStorageArray(par[index], "INDEX_1");
                }
            }
            cwriter.WriteLine();
            cwriter.WriteHeader(40,"Call the MatLab interfacing module\nMLAB_INT(\"MFILEPATH\",\"MFILENAME\",\"Input Format\",\"Output Format\")");
            cwriter.WriteLine("CALL COMPONENT_ID(ICALL_NO,$#Component)",true);
            // The .m location is passed as the literal relative path "\Resources\MatLab" with the
            // file name {Parent}_{Name}.
            cwriter.writeMatlabCall(@"\Resources\MatLab", String.Format("{0}_{1}",Parent.Name,Name), par);

            cwriter.WriteHeader(40, "Move output parameters from storage arrays");
            for (int index = 0, len = par.Count; index < len; index++)
            {
                // Outputs are read back only after the MATLAB call has been written, which keeps
                // the generated Fortran in input, call, output order.
                if ((par[index].Direction & ParameterDir.OUT) != 0)
                {
                    cwriter.writeStorageArrayToParameter(par[index], "INDEX_1");
                }
            }
            cwriter.writeMoveStorage(par);

            return cwriter.ToString();
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property when this changes, so
        /// IncludeStorage shows its new value.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Auto Generate")]
        [Category("Generate")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [Description("Select either Default, C Interface, Fortran Interface or MATLAB Interface. This option enables the inclusion of a simple template(or boilerplate) interface to external code, in whichever language you choose." +
            "This includes the generation of an external file, which is placed in a folder called Resources, located in the same folder as your current project." +
            "If Default is selected, the component wizard will simply create the blank script segment.")]
        public AutoGenerateType AutoGenerate { get; set; }

        /// <summary>
        /// This backing field keeps its value when AutoGenerate moves away from AutoC, so switching
        /// back to AutoC restores the earlier choice.
        /// </summary>
        bool bIncludeStor;
        [Browsable(true)]
        [DisplayName("Storage Arrays")]
        [Category("Generate")]
        [Description("If Auto Generate | C Interface is selected, you have the additional option to include declarations of the EMTDC storage arrays in the external file generated.")]
        public bool IncludeStorage
        {
            // The getter reports true only for AutoC, so GenerateC is the only consumer that ever
            // sees it set.
            get { return AutoGenerate == AutoGenerateType.AutoC && bIncludeStor; }
            set
            {
                // Assignments made while the mode is not AutoC are silently dropped.
                if (AutoGenerate == AutoGenerateType.AutoC)
                    bIncludeStor = value;
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public bool getParameters(List<ParameterType> parameters)
        {
            // Ports are visited in index order, so parameter order follows port order, and each
            // size parameter directly follows its port's parameter.
            int num_ports = Parent.GetPortCount();

            for (int index = 0; index < num_ports; index++)
            {
                Port prt = Parent.GetPort(index);
                DataType blType = prt.DataType;
                // Electrical ports are passed as Real values whatever their declared DataType.
                if (prt.Type == PortType.Electrical)
                {
                    blType = DataType.Real;
                }
                // Port types other than the three listed keep the IN default.
                var add_dir = ParameterDir.IN;
                switch (prt.Type)
                {
                    case PortType.Electrical:
                        add_dir = ParameterDir.INOUT;
                        break;
                    case PortType.Input:
                        add_dir = ParameterDir.IN;
                        break;
                    case PortType.Output:
                        add_dir = ParameterDir.OUT;
                        break;
                }

                var var_name = addParameter(parameters, prt.Name, blType,prt.Dim, add_dir);

                // A Dim of 0 marks a port of unknown length. It gets an extra integer input whose
                // value is the size of the port parameter. For example, port V yields V with value
                // "$V", then V_N with value "SIZE($V)".
                if (prt.Dim == 0)
                {
                    addParameter(parameters, String.Format("{0}_N", prt.Name), DataType.Integer, 1, ParameterDir.IN, String.Format("SIZE(${0})",var_name.Name));
                }
            }

            // The result is always true; callers get the data through the list argument.
            return true;
        }

        public static void getParametersStore(List<ParameterType> parameters)
        {
            // These add the four integer counts NSTORL, NSTORI, NSTORF and NSTORC, then the four
            // matching storage arrays with Count 0, all as inputs.
            addParameter(parameters, "NSTORL", DataType.Integer, 1, ParameterDir.IN, "");
            addParameter(parameters, "NSTORI", DataType.Integer, 1, ParameterDir.IN, "");
            addParameter(parameters, "NSTORF", DataType.Integer, 1, ParameterDir.IN, "");
            addParameter(parameters, "NSTORC", DataType.Integer, 1, ParameterDir.IN, "");
            addParameter(parameters, "STORL", DataType.Logical, 0, ParameterDir.IN, "");
            addParameter(parameters, "STORI", DataType.Integer, 0, ParameterDir.IN, "");
            addParameter(parameters, "STORF", DataType.Real, 0, ParameterDir.IN, "");
            addParameter(parameters, "STORC", DataType.Complex, 0, ParameterDir.IN, "");
        }

        /// <summary>
        /// Adds a parameter with a name unique within the list and returns it. A null or empty name
        /// adds nothing and returns the type's default value.
        /// </summary>
        static ParameterType addParameter(List<ParameterType> parameters, String name, DataType dt, int count, ParameterDir direction, String value = "")
        {
            if (!String.IsNullOrEmpty(name))
            {


                int index = 0;
                String param_name = name;
                // Clashing names get a numeric suffix. If "X" and "X_1" already exist, the loop
                // tries "X_1" and then settles on "X_2".
                while(parameters.Any(v => v.Name == param_name))
                {
                    param_name = String.Format("{0}_{1}", name, ++index);
                }


                // The default Value is the final unique name prefixed with "$", so a renamed "X_2"
                // gets "$X_2".
                if (String.IsNullOrEmpty(value))
                    value = String.Format("${0}", param_name);

                var param = new ParameterType
                {
                    Name = param_name,
                    BaseType = dt,
                    Count = count,
                    Direction = direction,
                    Value = value
                };
                parameters.Add(param);
                return param;
            }
            return default(ParameterType);
        }
    }
}
