using System;
using System.Collections.Generic;
using System.IO;

namespace DebugNet
{
    /// <summary>
    /// Holds the variables of one pagina&lt;N&gt;.dbg file; the list stays empty when the file is
    /// missing.
    /// </summary>
    public class VarPaginaCs
    {
        IList<VarVtb> m_ElencoVar = new List<VarVtb>();

        /// <summary>
        /// Determina le variabili contenute nella pagina dbg * selezionata
        /// Scarta le variabili di cui sia noto il nome , perche' sono indirizzi di array o campi strutture 
        /// che sfugge al controllo di basso livello e potrebbe generare un crash del programma
        /// </summary>
        /// <param name="Path">Path alla cartella contente i file dbg</param>
        /// <param name="Npagina">Numero di pagina</param>
        public VarPaginaCs(string Path, int Npagina)
        {
            //Compongo il file da aprire
            string FileName = Path + "\\pagina" + Npagina.ToString() + ".dbg";
            
            if (!File.Exists(FileName))
                return;
            TextReader Trd = File.OpenText(FileName);
            try
            {
                string myLine = "";
                // The marker must match exactly, untrimmed; without it the reader reaches the end
                // and no variable is added.
                while (myLine != null && myLine != "#BEGIN VAR")
                    myLine = Trd.ReadLine();

                while (true)
                {
                    myLine = Trd.ReadLine();
                    if (myLine == null)
                        break;
                    myLine = myLine.Trim();
                    if (!string.IsNullOrEmpty(myLine))
                    {
                        if (myLine == "#END VAR")
                            break;
                        string[] SpLine = myLine.Split(',');
                        // Each line needs a non-empty first field and at least three comma fields,
                        // or indexing throws out of the constructor.
                        if (SpLine[0][0] != '?')
                        {
                            //Controllo ulteriore per escludere le variabili il cui nome inizia con _?, questo vuol dire che sono vettori
                            //e il rispettivo tipo contiene l'indicazione del size del vettore
                            if (SpLine[0].Length > 2)
                                if (SpLine[0].Substring(0, 2) == "_?")
                                    continue;
                            // Field 0 is the name and field 2 the type; field 1 is not used.
                            m_ElencoVar.Add(new VarVtb(SpLine[0], SpLine[2]));
                        }
                    }
                }
            }
            finally
            {
                // Closes the reader even when a malformed line throws.
                Trd.Close();
            }
        }

        public IList<VarVtb> ElencoVar
        {
            get { return m_ElencoVar; }
        }
    }

    public class VarVtb
    {
        private string m_Nome;
        private string m_Tipo;

        public VarVtb(string Nome, string Tipo)
        {
            m_Nome = Nome;
            m_Tipo = Tipo;
        }

        public string Nome
        {
            get { return m_Nome; }
        }

        public string Tipo
        {
            get { return m_Tipo; }
        }
    }
}
