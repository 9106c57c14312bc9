using System.Collections.Generic;

namespace PxEtCatConfig
{
    /// <summary>
    /// The variable lines of the .PxE (Name,DataType,BitOffs,BitSize), inputs and outputs.
    /// </summary>
    public class IoVar
    {
        private IOcs MyInputs;
        private IOcs MyOutputs;
        public IList<string> GetVarInput = new List<string>();
        public IList<string> GetVarOut = new List<string>();

        public IoVar(IOcs Inputs, IOcs Outputs)
        {
            MyInputs = Inputs;
            MyOutputs = Outputs;
            foreach (VariableCs v in Inputs.Variable)
                GetVarInput.Add(Line(v.Name, v.DataType, v.BitOffs, v.BitSize));
            foreach (VariableCs v in Outputs.Variable)
                GetVarOut.Add(Line(v.Name, v.DataType, v.BitOffs, v.BitSize));
        }

        private static string Line(string Name, string DataType, string BitOffs, string BitSize)
        {
            return Name + "," + DataType + "," + BitOffs + "," + BitSize;
        }

        /// <summary>
        /// Filler byte I past the end of the block, for a frame that reaches beyond it.
        /// </summary>
        private static string Fill(IOcs Io, int I)
        {
            return Line(FrMain.TEMP_FITT + Io.MyForm.CountFittVar++, "BYTE", ((Io.Dimension + I) * 8).ToString(), "8");
        }

        public void _AddInput(int I)
        {
            GetVarInput.Add(Fill(MyInputs, I));
        }

        public void _AddOut(int I)
        {
            GetVarOut.Add(Fill(MyOutputs, I));
        }

        /// <summary>
        /// Address of the block: its first variable.
        /// </summary>
        private static string Punt(IOcs Io)
        {
            return Io.Variable.Count == 0 ? "0" : "&" + Io.Variable[0].Name;
        }

        public string PuntInput
        {
            get { return Punt(MyInputs); }
        }

        public string PuntOut
        {
            get { return Punt(MyOutputs); }
        }
    }
}
