/*
 * Read-only event data for a single variable: its index, its value as text and as float, and a
 * flag that says whether it is an integer. All fields are set only in the constructor.
 */
using System;

namespace DebugNet
{
    public class VarArgs : EventArgs
    {
        private int m_Index;
        private string m_Value;
        private float m_ValFloat;
        private bool m_IsInt;

        public VarArgs(int Id, string Vl, float Vf, bool IsInt)
        {
            m_Index = Id;
            m_Value = Vl;
            m_ValFloat = Vf;
            m_IsInt = IsInt;
        }

        public bool IsInt
        {
            get { return m_IsInt; }
        }

        public int Index
        {
            get { return m_Index; }
        }

        public float ValFloat
        {
            get { return m_ValFloat; }
        }

        public string Value
        {
            get { return m_Value; }
        }
    }
}
