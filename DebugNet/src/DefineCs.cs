/*
 * Reads name/value defines from a page's .pre file, taking only lines between "BEGIN DEFINE" and
 * "END DEFINE", and lets callers look values up by name; a missing file leaves the list empty.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DebugNet
{
	public class DefineCs
	{
		private IList<VarDefine> m_MyDefine = new List<VarDefine>();

		public DefineCs(string Path,int Npagina)
		{
			String k = Path + "\\pagina" + Npagina.ToString() + ".pre";
			if(!File.Exists(k)) return;
			TextReader tr = File.OpenText(k);
			String Linea = "";
			// The marker must match the whole untrimmed line; if it is absent, the reader hits end
			// of file and the next loop stops at once.
			while(Linea != null && Linea != "BEGIN DEFINE") {Linea = tr.ReadLine();}
			while(true)
			{
				try
				{
				Linea = tr.ReadLine();
				if(Linea == null) break;
				Linea = Linea.Trim();
				if(string.IsNullOrEmpty(Linea)) 
				{
					continue;
				}
				if(Linea == "END DEFINE") break;
				String[] Nv = Linea.Split(' ');
				// Keeps the first and third space-separated tokens, e.g. "MAX = 10" gives MAX and
				// 10; shorter lines throw and are skipped.
				m_MyDefine.Add(new VarDefine(Nv[0],Nv[2]));
				}
				catch(Exception){}
			}
			tr.Close();
		}
		public String Valdefine(String NomeDefine)
		{
			// First match wins, so a duplicated name resolves to its earliest line.
			for(int i = 0; i < m_MyDefine.Count;i++)
			{
				if(m_MyDefine[i].NomeDefine == NomeDefine)
					return  m_MyDefine[i].ValoreDefine;
			}
			return null;
		}
		public IList<VarDefine> Define
		{
			get{return m_MyDefine;}
		}
	}
	public class VarDefine
	{
		private string m_Nome;
		private string m_Valore;
		public VarDefine(string _Nome,string _Valore)
		{
			m_Nome = _Nome;
			m_Valore = _Valore;
		}
		public string NomeDefine
		{
			get{return m_Nome;}
		}
		public string ValoreDefine
		{
			get{return m_Valore;}
		}
	}
}
