using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ComponentWizard
{
    class ScriptWriter
    {
        /* The main script being built. */
        protected StringBuilder oScript;

        /* Keeps track of the current indent. */
        protected int iIndentLevel;

        /* The number of spaces to use for indenting. */
        protected int iIndentSize;

        /* The character to use when writing a comment. */
        protected String sCommentChar;


        /* The character sequence that identifies a new line (defaults to system's endline). */
        protected String sNewLine = Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptWriter"/> class.
        /// </summary>
        public ScriptWriter()
        {
            iIndentLevel = 0;
            oScript = new StringBuilder();
            iIndentSize = 3;
            sCommentChar = "= ";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptWriter"/> class.
        /// </summary>
        /// <param name="indent_size">Size of the indent.</param>
        /// <param name="comment_char">The comment_char.</param>
        public ScriptWriter(int indent_size, String comment_char)
        {
            iIndentLevel = 0;
            oScript = new StringBuilder();
            iIndentSize = indent_size;
            sCommentChar = comment_char;
        }
        /// <summary>
        /// Appends the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public void Append(String format, params Object[] args)
        {
            oScript.AppendFormat(format, args);
        }

        /// <summary>
        /// Appends the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        public void Append(String format)
        {
            oScript.Append(format);
        }

        /// <summary>
        /// Appends a line.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public void AppendLine(String format, params Object[] args)
        {
            oScript.AppendFormat(format, args);
            oScript.Append(sNewLine);
        }

        /// <summary>
        /// Appends a line.
        /// </summary>
        public void AppendLine()
        {
            oScript.Append(sNewLine);
        }

        /// <summary>
        /// Indents this instance.
        /// </summary>
        public void Indent()
        {
            iIndentLevel++;
        }

        /// <summary>
        /// Reduces the level of the indentation.
        /// </summary>
        public void Unindent()
        {
            iIndentLevel--;
        }


        /// <summary>
        /// Writes the comment.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public virtual void WriteComment(String format, params Object[] args)
        {
            String[] split = String.Format(format, args).Split('\n');

            for (int index = 0, len = split.Length; index < len; index++)
            {
                BeginLine();
                oScript.Append(sCommentChar);
                oScript.Append(split[index]);
                oScript.Append(sNewLine);
            }

        }


        /// <summary>
        /// Writes the header.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public virtual void WriteHeader(int length, String format, params Object[] args)
        {
            WriteHeaderLine(length);
            WriteComment(format, args);
            WriteHeaderLine(length);
        }

        /// <summary>
        /// Writes the header.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="script">The script.</param>
        /// <param name="name">The name.</param>
        public virtual void WriteHeader(int length, List<ParameterType> parameters, Script script, String name)
        {
            WriteHeaderLine(length);
            WriteFunctionDescription(name,script);

            
            WriteComment("   Input:");
            for (int index = 0, len = parameters.Count; index < len; index++)
            {
                if ((parameters[index].Direction & ParameterDir.IN) != 0)
                {
                    WriteParameterDescription(parameters[index],ParameterDir.IN);
                }
            }
           
            WriteComment("   Output:");
            for (int index = 0, len = parameters.Count; index < len; index++)
            {
                if ((parameters[index].Direction & ParameterDir.OUT) != 0)
                {
                    WriteParameterDescription(parameters[index], ParameterDir.OUT);
                }
            }
           
                
            
            WriteHeaderLine(length);

            }

        /// <summary>
        /// Writes the parameter description.
        /// </summary>
        /// <param name="param">The param.</param>
        /// <param name="dir">The dir.</param>
        public virtual void WriteParameterDescription(ParameterType param, ParameterDir dir)
        {
            Object dim = param.Count != 0 ? (Object)param.Count : String.Format("{0}_N", param.Name);
            switch (param.BaseType)
            {
                case DataType.Complex:
                    WriteComment("      {0}     Dimension: {1}     Complex signal {0}", param.Name, dim);
                    break;
                case DataType.Real:
                    WriteComment("      {0}     Dimension: {1}     Real signal {0}", param.Name, dim);
                    break;
                case DataType.Integer:
                    WriteComment("      {0}     Dimension: {1}     Integer signal {0}", param.Name, dim);
                    break;
                case DataType.Logical:
                    WriteComment("      {0}     Dimension: {1}     Logical signal {0}", param.Name, dim);
                    break;
            }
            WriteComment(String.Empty);
        }

        /// <summary>
        /// Writes the function description.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="script">The script.</param>
        public virtual void WriteFunctionDescription(String name, Script script)
        {
            WriteComment("Subroutine \"{0}\"", name);
            WriteComment(String.Empty);
        }

        /// <summary>
        /// Writes the header line.
        /// </summary>
        /// <param name="length">The length.</param>
        public virtual void WriteHeaderLine(int length)
        {
            BeginLine();
            oScript.Append(sCommentChar);
            oScript.Append('-', length);
            oScript.Append(sNewLine);
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public virtual void WriteLine(String format, params Object[] args)
        {
            String[] split = String.Format(format, args).Split('\n');

            for (int index = 0, len = split.Length; index < len; index++)
            {
                BeginLine();
                oScript.Append(split[index]);
                oScript.Append(sNewLine);
            }
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        /// <param name="format">The format.</param>
        public virtual void WriteLine(String format, bool indent = true)
        {
            String[] split = format.Split('\n');

            for (int index = 0, len = split.Length; index < len; index++)
            {
                BeginLine(indent);
                oScript.Append(split[index]);
                oScript.Append(sNewLine);
            }
        }

        /// <summary>
        /// Writes the line.
        /// </summary>
        public virtual void WriteLine()
        {
            BeginLine();
            oScript.Append(sNewLine);
        }


        /// <summary>
        /// Begins a new line.
        /// </summary>
        public virtual void BeginLine(bool indent = true)
        {
            if(indent)
                oScript.Append(' ', iIndentLevel * iIndentSize);
        }



        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return oScript.ToString();
        }
    }
}
