using System;

namespace DebugNet
{
    /// <summary>
    /// Plain data holder; no field is validated and RetVal always starts as 30 zeroed elements.
    /// </summary>
    public class StruDebug
    {
        public int Pagina;
        public int TipoDati;
        public int Addr;
        public int IniAddr;
        public int EndAddr;
        public string Value;
        public bool IsInt;
        public sbyte[] RetVal = new sbyte[30];  //Buffer per dati di ritorno, le tipologie 0 di funzioni, e il doppio formato float
    }
}
