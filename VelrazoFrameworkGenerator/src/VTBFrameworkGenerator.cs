using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Velrazo.FrameworkGenerator
{
	/// <summary>
	/// Reads frmw.cfg and the compiled project's files under DirVtb\compila. It then writes a C#
	/// source from the template, with classes for the exported variables, structures and functions,
	/// and compiles it to a DLL. Results and errors go through Provider.
	/// </summary>
	public class VTBFrameworkGenerator
	{
		const string NomeExportFunction = "_exportfunction.exp";

		const string DefaultCEVersion = "v35";

		/// <summary>
		/// CompilaPerCE picks which base to use according to the Windows version.
		/// </summary>
		const string _toWin7RegKey = @"SOFTWARE\Microsoft\";
		const string _fromWin7RegKey = @"SOFTWARE\Wow6432Node\Microsoft\";

		string _nomeClasse = string.Empty;
		string _regKeyBase = string.Empty;

		ArrayList ExportFunction;

		/// <summary>
		/// Holds one line of _exportfunction.exp. Addr is filled in afterwards from pagina1.brk and
		/// stays 0 for a function not found there.
		/// </summary>
		struct ExpF				//Structure for Export Function List...
		{
			public string Nome;	//Name of the function
			public string Class;	//Class
			public string ParRit;	//Type of return
			public string[] NomiPar;	//Array of names of the parameters
			public string[] TipiPar;	//Array of types of parameters
			public int Addr;		//Address
		}

		ExpF ExportF;

		string[] ArrayClassFunc;	//Contains the class names of the functions

		const string NomeExportVar = "_exportvar.exp";

		ArrayList ExportVar;

		struct ExpV				//Structure for Export Variable List...
		{
			public string Nome;	//Name of Variable
			public string Class;	//Class
		}

		ExpV ExportV;

		Vsystem GenericVar;	//Structure for Generic of the variable
		ArrayList ArrayGenericVar;	//Array Variable Generic

		string[] ArrayClass;		//Question contains the names of the classes

		/// <summary>
		/// Numbering for the generated PropParam classes. It only grows while classes are written,
		/// so each name in the output is unique.
		/// </summary>
		int ClassProg;				//For the number of Classes

		ArrayList VarSystem;			//Contains all System variables ....
		Vsystem StruSystemVar;		//Structure System variable

		ArrayList ListStruVtb;			//Contains all variable struttura VTB..
		StruVtb StruVarVtb;			//Structura variable struct

		string DirVtb;				//Contains directory VTB

		struct dbg					//Struct for file cfgdbg.ini
		{
			public string VersVtb;		//VTB version
			public string TipoHardware;	//Type of hardware
		}

		dbg CfgDbg;

		struct GnStr				//Structure for FNZ generic
		{
			public string NomeIstanzia;	//Instance name
			public string TypeClasse;	//Class instance
			public Fnz[] Function;		//Array of functions
		}

		struct Fnz					//Structure for FNZ specific functions
		{
			public string Nome;		//Name of Function
			public bool IsReAddr;		//If address is referenced
			public string Addr;		//Address
			public string ParRet;		//Return value
			public byte[] TipoPar;		//Array Type Param
			public string[] NomeTipoPar;	//Name Type Par
			public string[] NomePar;	//Array Names Param
			public string[] Help;		//Help
		}

		/// <summary>
		/// Element n of a structure array starts n * TotalByte bytes in.
		/// </summary>
		struct StruVtb				//Struct to indicate the structures VTB
		{
			public string Nome;	//Nome struct VTB
			public int Dimension;	//Dimension of the variable Type
			public int TotalByte;	//Type of sum to reach all the bytes
			public ArrayList StruVar;	//Var struct
		}

		GnStr[] GenericClass;

		/// <summary>
		/// Segment bases, read as hex from mem.cfg. Offsets from pagina1.dbg are added to them.
		/// </summary>
		struct cfg					//Struccetto to indicate the partition of the hardware size variables
		{
			public int Code;			//Waste Code
			public int Data;			//Size Variable SEG data
			public int Vcb;			//Size variables SEG VCB
			public int System;			//Size variables SEG system
			public int Static;			//Size variables of SEG static 
			public int Log;			//Size variables SEG LOG
			public int Fardata;			//Size variables of SEG fardata
		}

		cfg MemCfg;

		struct Vsystem				//Structturina to indicate the size in bytes of each type
		{
			public string Nome;	//Name of the string
			public int Addr;		//Address
			public string Type;	//Type
			public int Dimension;	//Dimension
			public string ClassName;	//Class
		}

		string PathBuild;			//Dove sono contenuti le DLL

		/// <summary>
		/// Contiene il riferimento dell'applicazione. Per ricevere informazioni 
		/// dall'applicazione deve implementare l'interfaccia IVTBFrameworkGeneratorProvider
		/// </summary>
		IVTBFrameworkGeneratorProvider _provider;

		/// <summary>
		/// These are static, so the target chosen by CheckCE is shared by every instance, and
		/// DotNetFramework shows the last CE choice.
		/// </summary>
		static bool _toCE = false;
		static string _ceTarget = DefaultCEVersion;
		static string _dotNetFramework = "(.NET Framework)";

		/// <summary>
		/// A string starting with "WCE" selects the Compact Framework. "WCE:v20" gives v20, while
		/// "WCE", "WCE:v35" or any other suffix gives v35. Anything else, null included, returns
		/// false, clears _toCE and leaves _dotNetFramework as it was.
		/// </summary>
		public static bool CheckCE(string str)
		{
			_toCE = false;
			if (!string.IsNullOrEmpty(str))
			{
				if (str.IndexOf("WCE") == 0)
				{
					_toCE = true;
					_ceTarget = DefaultCEVersion;
					if (str.IndexOf(":") > 0)
					{
						string[] temp = str.Split(':');
						if (temp.Length > 1)
						{
							if (temp[1] == "v20" || temp[1] == DefaultCEVersion)
							{
								_ceTarget = temp[1];
							}
						}
					}
					_dotNetFramework = "(.NET Compact framework " + _ceTarget + ")";
					_toCE = true;
					return true;
				}
			}
			return false;
		}

		public IVTBFrameworkGeneratorProvider Provider
		{
			get { return _provider; }
			set { _provider = value; }
		}

		public string NomeClasse
		{
			get { return _nomeClasse; }
		}

		public static string DotNetFramework
		{
			get { return _dotNetFramework; }
		}

		/// <summary>
		/// The load order matters. mem.cfg must be read before any address is computed, and the
		/// export lists before the lookups that use them. LoadVarStruVtb removes structure names
		/// from ExportVar before PrendiClassi and LoadGenericVar run, so a structure never also
		/// becomes a generic class. Any exception, including one caused by a missing Provider, ends
		/// in false.
		/// </summary>
		public bool Initialize()
		{
			//ClassProg for r of read the Dbg file...
			ClassProg = 0;

			VarSystem = new ArrayList();
			ListStruVtb = new ArrayList();

			ExportVar = new ArrayList();
			ExportFunction = new ArrayList();

			string Path;	//Dove si trova frmw.cfg
			string PathCs;	//Contains the solution name cs default

			//* *** PAHT buil ****
			Assembly myAssemblyInfo = Assembly.GetExecutingAssembly();
			FileVersionInfo myFile = FileVersionInfo.GetVersionInfo(myAssemblyInfo.Location);
			// This is the folder of this assembly, with its trailing separator. "C:\Tools\Gen.dll"
			// with InternalName "Gen.dll" gives "C:\Tools\". It needs InternalName to match the
			// file name.
			Path = myFile.FileName.Replace(myFile.InternalName, " ").Trim();
			PathBuild = Path;
			PathCs = Path + "NgSerie.ngs";
			Path += "frmw.cfg";

			bool Flip = false;
			//Reads the frmw.cfg file
			try
			{
				if (File.Exists(Path))
				{
					LoadCfgFile(Path, PathCs);

					//Reads the file mem.cfg in the folder DIR VTB / compile
					LoadMemCfg();

					//Reads the file _exportvar.exp in the folder DIR VTB / compile
					LoadExpVar();
					//Reads the file _exportfunction.exp in the folder DIR VTB / compile
					LoadExpFunction();

					LoadAddrFunction();
					PrendiClassiFunc();

					//Load var system
					LoadVarSystem();

					//Read the shared variables of VTB
					LoadStruVtb();

					//Reads the file pagina1.dbg dove cerca della variabili Struct VTB presenti nell'export var
					LoadVarStruVtb();
					PrendiClassi();

					//Reads the file pagina1.dbg Cerca Generic variables ...
					LoadGenericVar();

					//Reads FNZ FILE
					LoadFunzFile();


					// The class name read from frmw.cfg.
					Provider.ClassName = _nomeClasse;

					Flip = true;
				}
				else
				{
					ShowErrorMessage("File frmw.cfg NON TROVATO...");
				}
			}
			catch (Exception e)
			{
				ShowErrorMessage(e.Message);
			}

			return Flip;
		}

		//Read the frmw.cfg file
		private void LoadCfgFile(string Path, string PathCs)
		{
			// frmw.cfg holds, line by line, the solution folder, the class name, the VTB folder
			// and an optional target line for CheckCE. A missing fourth line reads as null and
			// selects the PC build.
			string temp1, temp2;

			TextReader Cfg = File.OpenText(Path);

			temp1 = Cfg.ReadLine();		//Solution name
			temp2 = Cfg.ReadLine();		//Class name
			DirVtb = Cfg.ReadLine();		//Directory VTB
			string ce = Cfg.ReadLine();		//Tipo CE
			CheckCE(ce);

			Cfg.Close();

			//Integrity check
			if (temp1 == null || temp2 == null || DirVtb == null)
			{
				throw new Exception("File frmw.cfg non corretto...");
			}

			// Folder "C:\Out" and class "NgMain" give "C:\Out\NgMain.cs". The DLL takes the same
			// name, ending in ".dll".
			Provider.SolutionName = temp1 + "\\" + temp2 + ".cs";
			_nomeClasse = temp2;
			Provider.CsFile = PathCs;
		}

		//Reads the file mem.cfg in the folder DIR VTB / compile
		private void LoadMemCfg()
		{
			// The seven lines are read by position, in this order. Discr only strips the expected
			// tag and does not check that it is there. A missing line reads as null and throws.
			string PathMem;
			PathMem = DirVtb + "\\compila\\mem.cfg";

			if (!File.Exists(PathMem))
			{
				throw new Exception("File Mem.cfg non trovato... Impossibile continuare.");
			}

			string temp;

			TextReader mem = File.OpenText(PathMem);

			temp = mem.ReadLine();
			MemCfg.Code = Discr(temp, "CODE");
			temp = mem.ReadLine();
			MemCfg.Data = Discr(temp, "DATA");
			temp = mem.ReadLine();
			MemCfg.Vcb = Discr(temp, "VCB");
			temp = mem.ReadLine();
			MemCfg.System = Discr(temp, "SYSTEM");
			temp = mem.ReadLine();
			MemCfg.Static = Discr(temp, "STATIC");
			temp = mem.ReadLine();
			MemCfg.Log = Discr(temp, "LOG");
			temp = mem.ReadLine();
			MemCfg.Fardata = Discr(temp, "FARDATA");

			mem.Close();
		}

		//Reads the file _exportvar.exp in the folder DIR VTB / compile
		private void LoadExpVar()
		{

			// A missing export file means no exported variables, not an error. Each line is "Name
			// Class". A single word goes to class "Generic", and further words are ignored.
			string PathVar;
			PathVar = DirVtb + "\\compila\\" + NomeExportVar;

			if (!File.Exists(PathVar))
			{
				return;
			}

			string temp1;
			string[] temp2;

			StreamReader ExpVar = new StreamReader(PathVar);	//Open line file the file exvar.exp

			while (!ExpVar.EndOfStream)
			{
				temp1 = ExpVar.ReadLine();		//Read Line

				//Check if it is a compiled with the generic right
				temp2 = temp1.Split(' ');

				if (temp2.Length > 1)
				{
					ExportV.Nome = temp2[0];
					ExportV.Class = temp2[1];
				}
				else
				{
					ExportV.Nome = temp2[0];
					ExportV.Class = "Generic";
				}

				ExportVar.Add(ExportV);
			}

			ExpVar.Close();
		}

		/// <summary>
		/// Lines with fewer than six space-separated fields throw, which ends Initialize. A line
		/// sets Addr when field 3 is '&amp;' followed by an exported function name, field 2 is
		/// "BRK-4", and field 5 without '#' is a decimal number. A later match overwrites an
		/// earlier one.
		/// </summary>
		private void LoadAddrFunction()
		{
			if (ExportFunction.Count == 0)
			{
				return;
			}

			string PathPg1;
			PathPg1 = DirVtb + "\\compila\\pagina1.brk";
			if (!File.Exists(PathPg1))
			{
				// Without this file every function keeps Addr 0, and Initialize goes on.
				ShowErrorMessage("File pagina1.brk non trovato... (compilare in modalita' full debug) Impossibile continuare.");
				return;
			}

			string temp;
			string temp2;
			string[] temp3;
			StreamReader Pg1 = new StreamReader(PathPg1);
			while (!Pg1.EndOfStream)
			{
				temp = Pg1.ReadLine();

				//0x0D33, 0x0D33,BRK-4,_autor_read_measure&,P-LINE #207-39
				temp3 = temp.Split(' ');

				temp2 = temp3[3];
				if (temp2[0] == '&')
				{
					temp2 = temp2.Replace('&', ' ').Trim();
					for (int n = 0; n < ExportFunction.Count; n++)
					{
						ExportF = (ExpF)ExportFunction[n];
						if (ExportF.Nome == temp2 && temp3[2] == "BRK-4")
						{
							temp2 = temp3[5].Replace('#', ' ').Trim();

							ExportF.Addr = Int32.Parse(temp2);

							ExportFunction[n] = ExportF;
						}
					}
				}
			}

			Pg1.Close();
		}

		/// <summary>
		/// Line format is Name,Class,Return,N, followed by N pairs of parameter name and type, with
		/// all types passed through Normalize. "f,Pg,VOID,2,B1,UINT,B2,UINT" gives return "void"
		/// and parameters B1 and B2, both UInt16. Fewer than 4 + 2N fields throws.
		/// </summary>
		private void LoadExpFunction()
		{

			string PathFunz;
			PathFunz = DirVtb + "\\compila\\" + NomeExportFunction;
			if (!File.Exists(PathFunz))
			{
				return;
			}

			int NumPar;

			string temp;
			string[] temp2;

			StreamReader ExpFunz = new StreamReader(PathFunz);	//Open line file the file extfunz.exp

			while (!ExpFunz.EndOfStream)
			{
				temp = ExpFunz.ReadLine();		//Read Line

				if (temp == "")
				{
					continue;
				}

				//Esporta Funz,menu_1_l,VOID,2,B1,UINT,B2,UINT
				temp2 = temp.Split(',');

				ExportF.Nome = temp2[0];
				ExportF.Class = temp2[1];
				ExportF.ParRit = temp2[2];
				ExportF.ParRit = Normalize(ExportF.ParRit);

				NumPar = Int32.Parse(temp2[3]);

				if (NumPar > 0)
				{
					ExportF.NomiPar = new string[NumPar];
					ExportF.TipiPar = new string[NumPar];

					int m = 0;
					for (int n = 0; n < NumPar * 2; n += 2)
					{
						ExportF.NomiPar[m] = temp2[4 + n];
						ExportF.TipiPar[m] = temp2[5 + n];
						ExportF.TipiPar[m] = Normalize(ExportF.TipiPar[m]);
						m++;
					}
				}
				else
				{
					ExportF.NomiPar = null;
					ExportF.TipiPar = null;
				}

				ExportFunction.Add(ExportF);
			}

			ExpFunz.Close();

		}

		//Definisce il tipo
		private string Normalize(string Temp)
		{
			// Maps the VTB type names to .NET names, with FLOAT becoming Double. Any other name
			// gives an empty string.
			if (Temp == "VOID")
			{
				return "void";
			}

			if (Temp == "CHAR")
			{
				return "SByte";
			}

			if (Temp == "UCHAR")
			{
				return "Byte";
			}

			if (Temp == "INT")
			{
				return "Int16";
			}

			if (Temp == "UINT")
			{
				return "UInt16";
			}

			if (Temp == "LONG")
			{
				return "Int32";
			}

			if (Temp == "FLOAT")
			{
				return "Double";
			}

			return "";
		}

		//Returna si la variabile si trova nel file _exportvar.exp
		private int CheckVarExp(string NomeVar)
		{
			// Returns the first index with that name, or -1. It also leaves ExportV on the last
			// entry it looked at, so callers must not count on ExportV afterwards.
			for (int n = 0; n < ExportVar.Count; n++)
			{
				ExportV = (ExpV)ExportVar[n];
				if (ExportV.Nome == NomeVar)
				{
					return n;
				}
			}

			return -1;
		}

		//Cerca e riempie la stringa ArrayClass
		private void PrendiClassi()
		{
			// Collects the distinct classes in first-seen order, growing the array one slot at a
			// time. An empty list leaves ArrayClass as it was.
			if (ExportVar.Count == 0)
			{
				return;
			}

			string[] TempClass;

			bool ClassPresent;

			for (int n = 0; n < ExportVar.Count; n++)
			{
				ExportV = (ExpV)ExportVar[n];

				if (ArrayClass == null)
				{
					ArrayClass = new string[1];
					ArrayClass[0] = ExportV.Class;
					continue;
				}

				ClassPresent = false;

				//Controlla se l'ha già trovata
				for (int i = 0; i < ArrayClass.Length; i++)
				{
					if (ArrayClass[i] == ExportV.Class)
					{
						ClassPresent = true;
						break;
					}
				}

				if (!ClassPresent)
				{
					TempClass = (string[])ArrayClass.Clone();
					ArrayClass = new string[TempClass.Length + 1];
					TempClass.CopyTo(ArrayClass, 0);
					ArrayClass[TempClass.Length] = ExportV.Class;
				}
			}
		}

		//Cerca e riempie la stringa ArrayClassFunc 
		private void PrendiClassiFunc()
		{
			// Works like PrendiClassi, for the function classes.
			if (ExportFunction.Count == 0)
			{
				return;
			}

			string[] TempClassFunc;

			bool FlFunPresent;

			for (int n = 0; n < ExportFunction.Count; n++)
			{
				ExportF = (ExpF)ExportFunction[n];

				if (ArrayClassFunc == null)
				{
					ArrayClassFunc = new string[1];
					ArrayClassFunc[0] = ExportF.Class;
					continue;
				}

				FlFunPresent = false;

				//Controlla se l'ha già trovata
				for (int i = 0; i < ArrayClassFunc.Length; i++)
				{
					if (ArrayClassFunc[i] == ExportF.Class)
					{
						FlFunPresent = true;
						break;
					}
				}

				if (!FlFunPresent)
				{
					TempClassFunc = (string[])ArrayClassFunc.Clone();
					ArrayClassFunc = new string[TempClassFunc.Length + 1];
					TempClassFunc.CopyTo(ArrayClassFunc, 0);
					ArrayClassFunc[TempClassFunc.Length] = ExportF.Class;
				}
			}
		}

		private void LoadVarSystem()
		{
			string PathPg1;
			// Lines that start with "_SYSTEM_" once trimmed, anywhere in the file, are system
			// variables. A missing file is only reported, and VarSystem then stays empty.
			PathPg1 = DirVtb + "\\compila\\pagina1.dbg";

			if (!File.Exists(PathPg1))
			{
				ShowErrorMessage("File pagina1.dbg non trovato... Impossibile continuare.");
				return;
			}

			string temp;

			StreamReader Pg1 = new StreamReader(PathPg1);
			while (!Pg1.EndOfStream)
			{
				temp = Pg1.ReadLine();
				temp = temp.Trim();

				if (temp.IndexOf("_SYSTEM_") == 0)
				{
					SplitLine(temp);
				}
			}
			Pg1.Close();
		}

		/// <summary>
		/// A structure header is the line after "#TYPE DEF", in the form "Name Dimension
		/// TotalByte". Only structures named in ExportVar are kept. "Axis 4 16" gives four elements
		/// at 0, 16, 32 and 48. Reading stops at "#END STRUCT". The file is opened without a check,
		/// so a missing one throws.
		/// </summary>
		private void LoadStruVtb()
		{
			string PathPg1;
			string temp;
			string[] temp2;

			int PrBuf = 0;

			if (ExportVar.Count == 0)
			{
				return;
			}

			//Legge il file pagina_1.dbg per captare le strutture VTB
			PathPg1 = DirVtb + @"\compila\pagina1.dbg";

			StreamReader Pg1 = new StreamReader(PathPg1);

			while (!Pg1.EndOfStream)
			{
				temp = Pg1.ReadLine();

				if (temp.Contains("#TYPE DEF"))
				{
					PrBuf = 10;		//Inizo Type-Def
					continue;
				}

				if (temp.Contains("#END TYPE"))
				{
					PrBuf = 0;
				}

				if (temp.Contains("#END STRUCT"))
				{
					Pg1.Close();
					return;
				}

				switch (PrBuf)
				{
					case (10):
						temp2 = temp.Split(' ');

						//Controlla se si trova nella tabella esportazione var per renderla public...
						StruVarVtb.Nome = temp2[0];

						if (CheckVarExp(StruVarVtb.Nome) >= 0)
						{
							//La struttura appena riconosciuta e' presente nel file esportvar.exp
							StruVarVtb.Dimension = Int32.Parse(temp2[1]);
							StruVarVtb.TotalByte = Int32.Parse(temp2[2]);
							ListStruVtb.Add(StruVarVtb);
						}

						// Only the first line after each "#TYPE DEF" is read as a header.
						PrBuf = 0;
						break;
				}
			}

			Pg1.Close();
		}

		//Cerca le VAR della struttura
		private void LoadVarStruVtb()
		{
			// The file is read once per structure. After "#BEGIN VAR", a line containing "Name."
			// is a member, of the form "Member,offset,type,segment,dimension" once the prefix is
			// removed. Segment 1 adds the Data base, 8 the Static base and 3 the Vcb base. Any
			// other code leaves Addr as the previous member set it.
			if (ListStruVtb.Count == 0)
			{
				return;
			}

			string PathPg1;
			string temp;
			string[] temp2;

			string StruNome;

			StreamReader Pg1;

			bool FlRead;

			PathPg1 = DirVtb + @"\compila\pagina1.dbg";

			//Prende le variabili all interno della struct VTB
			for (int i = 0; i < ListStruVtb.Count; i++)
			{
				StruVarVtb = (StruVtb)ListStruVtb[i];

				StruNome = StruVarVtb.Nome + ".";

				Pg1 = new StreamReader(PathPg1);

				FlRead = false;

				StruVarVtb.StruVar = new ArrayList();

				while (!Pg1.EndOfStream)
				{
					temp = Pg1.ReadLine();

					if (temp.Contains("#BEGIN VAR"))
					{
						FlRead = true;
						continue;
					}

					if (!FlRead)
					{
						continue;
					}

					if (temp.Contains(StruNome))
					{
						// "Axis.Pos,12,LONG,1,1" becomes "Pos,12,LONG,1,1".
						temp = temp.Replace(StruNome, " ").Trim();

						temp2 = temp.Split(',');

						StruSystemVar.Nome = temp2[0];

						if (temp2[3] == "1")
						{
							StruSystemVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Data;
						}

						if (temp2[3] == "8")
						{
							StruSystemVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Static;
						}

						if (temp2[3] == "3")
						{
							StruSystemVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Vcb;
						}

						StruSystemVar.Type = temp2[2];
						StruSystemVar.Dimension = Int32.Parse(temp2[4]);

						StruVarVtb.StruVar.Add(StruSystemVar);

						//Rimuove dall'elenco esportazione...
						int FlIndex = CheckVarExp(StruVarVtb.Nome);

						// The structure's own name leaves ExportVar at its first member, so it
						// gets no generic class. Later lookups return -1.
						if (FlIndex >= 0)
						{
							ExportVar.RemoveAt(FlIndex);
						}
					}
				}

				ListStruVtb[i] = StruVarVtb;

				Pg1.Close();
			}
		}

		/// <summary>
		/// Uses the same line format and segment rule as the structure members, but the first field
		/// must equal the exported name exactly. With no exported variable left, ArrayGenericVar
		/// stays unset, and PrendiClassi, which ran on the same list, adds no class either.
		/// </summary>
		private void LoadGenericVar()
		{
			if (ExportVar.Count == 0)
			{
				return;
			}

			string PathPg1;
			string temp;
			string[] temp2;
			PathPg1 = DirVtb + @"\compila\pagina1.dbg";

			ArrayGenericVar = new ArrayList();

			StreamReader Pg1;

			bool FlRead;
			for (int n = 0; n < ExportVar.Count; n++)
			{
				ExportV = (ExpV)ExportVar[n];

				Pg1 = new StreamReader(PathPg1);

				FlRead = false;

				while (!Pg1.EndOfStream)
				{
					temp = Pg1.ReadLine();

					if (temp.Contains("#BEGIN VAR"))
					{
						FlRead = true;
						continue;
					}

					if (!FlRead)
					{
						continue;
					}

					temp2 = temp.Split(',');

					if (temp2[0] == ExportV.Nome)
					{
						GenericVar.Nome = temp2[0];

						if (temp2[3] == "1")
						{
							GenericVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Data;
						}

						if (temp2[3] == "8")
						{
							GenericVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Static;
						}

						if (temp2[3] == "3")
						{
							GenericVar.Addr = Int32.Parse(temp2[1]) + MemCfg.Vcb;
						}

						GenericVar.Type = temp2[2];
						GenericVar.Dimension = Int32.Parse(temp2[4]);
						GenericVar.ClassName = ExportV.Class;

						ArrayGenericVar.Add(GenericVar);
					}
				}

				Pg1.Close();
			}
		}

		private void SplitLine(string Temp)
		{
			string[] temp;

			// The segment field is not read, so a system variable always adds the System base.
			// Offset 16 with a System base of 0x2000 gives 8208.
			temp = Temp.Split(',');
			StruSystemVar.Nome = temp[0];
			StruSystemVar.Addr = Int32.Parse(temp[1]) + MemCfg.System;
			StruSystemVar.Type = temp[2];
			StruSystemVar.Dimension = Int32.Parse(temp[4]);

			VarSystem.Add(StruSystemVar);
		}

		private int Discr(string Temp, string Code)
		{
			int iRet;

			// Every occurrence of the tag is removed, and the first remaining word is read as hex:
			// "DATA 1A00" gives 6656.
			Temp = Temp.Replace(Code, " ").Trim();

			string[] temp;

			temp = Temp.Split(' ');

			iRet = Convert.ToInt32(temp[0], 16);		//Conversione in Int from stringa hex...

			return iRet;
		}

		private void LoadFunzFile()
		{
			// Every line needs at least one space, and a line without one, even a blank one,
			// throws. Only the two hardware types below can be built, and each picks its own FNZ
			// file from the assembly folder.
			if (!System.IO.File.Exists(DirVtb + "\\compila\\cfgdbg.ini"))
			{
				throw new Exception("File cfgdbg.ini inesistente...");
			}


			// Because these start as empty strings, a file without #TIPOH fails the hardware check
			// below.
			CfgDbg.VersVtb = "";
			CfgDbg.TipoHardware = "";

			string temp;
			string[] temp2;

			TextReader File;

			File = System.IO.File.OpenText(DirVtb + "\\compila\\cfgdbg.ini");

			while (true)
			{
				temp = File.ReadLine();
				if (temp == null)
				{
					break;
				}

				temp2 = temp.Split(' ');
				if (temp2.Length < 2)
				{
					File.Close();
					throw new Exception("File cfgdbg.ini non corretto...");
				}

				if (temp2[0] == "#VERSIONE")
				{
					CfgDbg.VersVtb = temp2[1];
				}

				if (temp2[0] == "#TIPOH")
				{
					CfgDbg.TipoHardware = temp2[1];
				}
			}

			File.Close();

			//Check le impostazioni
			if (CfgDbg.VersVtb == null || CfgDbg.TipoHardware == null)
			{
				throw new Exception("File cfgdbg.ini non corretto...");
			}

			if (CfgDbg.TipoHardware != "NG35_$32BIT" && CfgDbg.TipoHardware != "NGM13_$32BIT")
			{
				throw new Exception("Il Framework non puo' essere generato per il tipo di hardware [" + CfgDbg.TipoHardware + "]...");
			}

			//Il tipo di NG35/NGM13 e' corretto. Continua...
			if (CfgDbg.TipoHardware == "NG35_$32BIT")
			{
				Provider.FunctionFile = this.PathBuild + "Ng35.fnz";
			}
			else
			{
				Provider.FunctionFile = this.PathBuild + "Ngm13.fnz";
			}
		}

		//Builds the Class NG
		public void BuildSolution()
		{
			// The checks stop at the first empty Provider value.
			if (Provider.FunctionFile == "")
			{
				ShowErrorMessage("OCCORRE INSERIRE UN FILE FNZ");
				return;
			}

			if (Provider.CsFile == "")
			{
				ShowErrorMessage("OCCORRE INSERIRE UN FILE MODELLO DI CLASSE NG - CS -");
				return;
			}

			if (Provider.SolutionName == "")
			{
				ShowErrorMessage("OCCORRE INSERIRE UN NOME PER LA SOLUZIONE FINALE");
				return;
			}

			// The output is opened with CreateText before the template is read, so sharing one
			// path would empty the template.
			if (Provider.SolutionName == Provider.CsFile)
			{
				ShowErrorMessage("NOME DUPLICATO TRA SOLUZIONE E MODELLO DI CLASSE");
				return;
			}

			// The FNZ file must hold the generic section, and each listed instance then needs its
			// own "<Instance>=" section.
			if (!LoadGeneric())
			{
				ShowErrorMessage("FILE FNZ NON VALIDO SECTION [CLASSGENERIC_FUNCTION]");
				return;
			}

			if (GenericClass != null)
			{
				for (int n = 0; n < GenericClass.Length; n++)
				{
					if (!LoadGenericFunz(GenericClass[n].NomeIstanzia, n))
					{
						ShowErrorMessage("FILE FNZ NON VALIDO SECTION <" + GenericClass[n].NomeIstanzia + ">");
						return;
					}
				}
			}

			// The whole source is written before compiling.
			AddFunc();

			CompilaDll(Provider.SolutionName);
		}

		//Legge una particolare linea di file
		private string GetLine(string Path, int Line)
		{
			// Line numbers count from 1, and past the end the result is "". The file is reopened
			// for each error.
			int n = 0;
			StreamReader File;

			File = new StreamReader(Path);

			while (!File.EndOfStream)
			{
				string temp = File.ReadLine();

				++n;
				if (n == Line)
				{
					File.Close();
					return temp.Trim();
				}
			}

			File.Close();
			return "";
		}

		private string PrendiNomeDll(string Nome)
		{
			// Drops the last three characters, so "NgMain.cs" becomes "NgMain.dll". The source
			// name must end in ".cs".
			string temp = Nome.Substring(0, Nome.Length - 3);
			temp = temp + ".dll";

			return temp;
		}

		private void CompilaDll(string SourceFile)
		{
			if (!_toCE)
			{
				CompilaPerPc(SourceFile);
				return;
			}
			CompilaPerCE(SourceFile);
		}

		/// <summary>
		/// Builds against the Compact Framework found in the registry, using its WindowsCE mscorlib
		/// and System. /nostdlib keeps the desktop mscorlib out.
		/// </summary>
		private void CompilaPerCE(string SourceFile)
		{
			Version v = Environment.OSVersion.Version;
			int majorVer = v.Major;
			int minorVer = v.Minor;

			_regKeyBase = _toWin7RegKey;
			// Version 6.1 and later read under Wow6432Node. Version 6.0 uses the first base; 6.1
			// or 10.0 use the second.
			if (majorVer > 6 || (majorVer == 6 && minorVer >= 1))
			{
				_regKeyBase = _fromWin7RegKey;
			}

			CodeDomProvider Compiler = new CSharpCodeProvider();

			string PathNameDll = PrendiNomeDll(SourceFile);	//Prende il nome dll

			CompilerParameters CompilerParams = new CompilerParameters();
			CompilerParams.GenerateExecutable = false;

			string regPath = string.Empty;

			Microsoft.Win32.RegistryKey netCFKey = Microsoft.Win32.Registry.LocalMachine;

			string regKey = string.Empty;
			if (_ceTarget == "v20")
			{
				regKey = _regKeyBase + @".NETCompactFramework\v2.0.0.0\InstallRoot";
				netCFKey = netCFKey.OpenSubKey(regKey);

				if (netCFKey == null)
				{
					ShowErrorMessage("Target framework " + _ceTarget + " non installato");
					return;
				}

				// GetValue("") reads the key's default value, which holds the install folder.
				regPath = (string)netCFKey.GetValue("");
			}
			else
			{
				regKey = _regKeyBase + @".NETCompactFramework\v3.5.0.0\InstallRoot";
				netCFKey = netCFKey.OpenSubKey(regKey);

				if (netCFKey == null)
				{
					ShowErrorMessage("Target framework " + _ceTarget + " non installato");
					return;
				}

				regPath = (string)netCFKey.GetValue("");
			}

			if (String.IsNullOrEmpty(regPath))
			{
				ShowErrorMessage("Target framework " + _ceTarget + " non installato");
				return;
			}

			// The install folder must end with a separator, since "WindowsCE\\" is appended
			// directly.
			regPath = regPath + "WindowsCE\\";

			CompilerParams.ReferencedAssemblies.Add(regPath + "mscorlib.dll");
			CompilerParams.ReferencedAssemblies.Add(regPath + "System.dll");

			CompilerParams.OutputAssembly = PathNameDll;
			// /checked- turns overflow checks off. TRACE and WindowsCE are defined for the
			// template's conditional code.
			CompilerParams.CompilerOptions = "/optimize /checked- /nostdlib ";
			CompilerParams.CompilerOptions += "/define:TRACE;WindowsCE ";

			//Compile
			CompilerResults Results = Compiler.CompileAssemblyFromFile(CompilerParams, SourceFile);


			// Each error carries its line number and the source line, read back through GetLine.
			if (Results.Errors.HasErrors)
			{
				string CompileError = string.Empty;
				foreach (CompilerError CompErr in Results.Errors)
				{
					CompileError = CompileError +
									"Error Line number " +
									CompErr.Line +
									", Error Number: " +
									CompErr.ErrorNumber +
									", '" +
									CompErr.ErrorText +
									";" +
									Environment.NewLine +
									"Line=" +
									GetLine(SourceFile, CompErr.Line) +		//Scrive la linea, in chiaro dove si trova l'errore..
									Environment.NewLine +
									Environment.NewLine;
				}

				ShowCompilerMessage(System.Drawing.Color.Red, CompileError);
			}
			else
			{
				ShowCompilerMessage(System.Drawing.Color.Blue, "No Errors Founds.....");
			}
		}

		private void CompilaPerPc(string SourceFile)
		{
			Dictionary<string, string> CompInfo = new Dictionary<string, string>();
			// Asks the CodeDom provider for the C# 3.5 compiler.
			CompInfo.Add("CompilerVersion", "v3.5");
			CodeDomProvider Compiler = new CSharpCodeProvider(CompInfo);

			string PathNameDll = PrendiNomeDll(SourceFile);	//Prende il nome dll

			CompilerParameters CompilerParams = new CompilerParameters();
			CompilerParams.GenerateExecutable = false;

			CompilerParams.ReferencedAssemblies.Add("System.dll");
			CompilerParams.ReferencedAssemblies.Add("System.Drawing.dll");
			CompilerParams.ReferencedAssemblies.Add("System.Windows.Forms.dll");

			CompilerParams.OutputAssembly = PathNameDll;
			CompilerParams.CompilerOptions = "/optimize";

			//Compile
			CompilerResults Results = Compiler.CompileAssemblyFromFile(CompilerParams, SourceFile);


			if (Results.Errors.HasErrors)
			{
				string CompileError = string.Empty;
				foreach (CompilerError CompErr in Results.Errors)
				{
					CompileError = CompileError +
									"Error Line number " +
									CompErr.Line +
									", Error Number: " +
									CompErr.ErrorNumber +
									", '" +
									CompErr.ErrorText +
									";" +
									Environment.NewLine +
									"Line=" +
									GetLine(SourceFile, CompErr.Line) +		//Scrive la linea, in chiaro dove si trova l'errore..
									Environment.NewLine +
									Environment.NewLine;
				}

				ShowCompilerMessage(System.Drawing.Color.Red, CompileError);
			}
			else
			{
				ShowCompilerMessage(System.Drawing.Color.Blue, "No Errors Founds.....");
			}
		}

		//Richiama l'apertura della funzione 
		private bool LoadGenericFunz(string NomeFunz, int Index)
		{
			// A state machine over the FNZ file. State 0 finds the header, 10 finds
			// "<Instance>=N", 15 reads "#HELPSECTION=h", 18 takes h help lines, and 20 reads one
			// function before going back to 15. The result is true once N functions are read;
			// reaching the end first gives false. Blank lines and lines starting with ';' are
			// skipped in every state, help included.
			int index = 0;
			int NumFun = 0;
			int TotFun = 0;
			int HelpIndex = 0;
			int HelpSection = 0;

			if (!File.Exists(Provider.FunctionFile))
			{
				return false;
			}

			string temp;
			string Inramo;
			string[] temp2;

			TextReader Fnz;

			Inramo = "<" + NomeFunz + ">=";

			Fnz = File.OpenText(Provider.FunctionFile);

			while (true)
			{
				temp = Fnz.ReadLine();
				if (temp == null)
				{
					Fnz.Close();
					return false;
				}
				temp = temp.Trim();

				if (temp.Length == 0 || temp[0] == ';')
				{
					//Si tratta di una riga vuota o di un commento
					continue;
				}

				switch (index)
				{
					case (0):
						if (temp.IndexOf("[VELRAZO IFS_FRAMEWORK]") == -1)
						{
							Fnz.Close();
							return false;
						}
						index = 10;
						break;

					case (10):
						if (temp.IndexOf(Inramo) == -1)
						{
							continue;
						}

						temp = temp.Replace(Inramo, " ").Trim();
						TotFun = Int32.Parse(temp);

						// The whole function array is sized from N before any function is read.
						GenericClass[Index].Function = new Fnz[TotFun];

						index = 15;
						break;

					case (15)://Acquisizione parametri di ogni funzione
						if (temp.IndexOf("#HELPSECTION=") == -1)
						{
							Fnz.Close();
							return false;
						}

						temp = temp.Replace("#HELPSECTION=", " ").Trim();
						HelpSection = Int32.Parse(temp);

						// When h is 0 the next line is read as the function line.
						if (HelpSection == 0)
						{
							index = 20;
							break;
						}

						GenericClass[Index].Function[NumFun].Help = new string[HelpSection];
						HelpIndex = 0;
						index = 18;
						break;

					case (18)://Help Read Help Section
						GenericClass[Index].Function[NumFun].Help[HelpIndex++] = temp;
						if (HelpIndex == HelpSection)
						{
							index = 20;
						}
						break;

					case (20):// Read Section Main Function
						//Example
						//[Fnz Generic]
						//ovls_find_min_max,1234,CHAR,1,B3,CHAR
						//Acquisizione parametri
						temp2 = temp.Split(',');
						// A function line is "Name,Addr,Return,N" followed by N pairs of type and
						// name, the reverse of the pair order in _exportfunction.exp. Fewer than
						// four fields gives false.
						if (temp2.Length < 4)
						{
							//Errore
							Fnz.Close();
							return false;
						}

						//Acquisizione nome della funzione e indirizzo..
						GenericClass[Index].Function[NumFun].Nome = temp2[0];
						// An address starting with '#' is stored without it and marked IsReAddr.
						if (temp2[1][0] != '#')
						{
							GenericClass[Index].Function[NumFun].Addr = temp2[1];
							GenericClass[Index].Function[NumFun].IsReAddr = false;
						}
						else
						{
							temp2[1] = temp2[1].Replace("#", " ").Trim();
							GenericClass[Index].Function[NumFun].Addr = temp2[1];
							GenericClass[Index].Function[NumFun].IsReAddr = true;
						}

						GenericClass[Index].Function[NumFun].ParRet = temp2[2];

						int NumPar;

						NumPar = Int32.Parse(temp2[3]);

						if (NumPar == 0)
						{
							NumFun++;
							if (NumFun == TotFun)
							{
								Fnz.Close();
								return true;
							}
							index = 15;
							break;
						}

						//Crea la Fnz.T.TipoPar
						GenericClass[Index].Function[NumFun].TipoPar = new byte[NumPar];
						GenericClass[Index].Function[NumFun].NomePar = new string[NumPar];
						GenericClass[Index].Function[NumFun].NomeTipoPar = new string[NumPar];

						int Offset;
						int Par;

						Offset = 0;

						//Read Types Parameters
						//B3,CHAR
						//Legge il tipo di ogni parametro e il suo nome
						for (Par = 0; Par < NumPar; Par++)
						{
							// "Double" gets type code 6 and anything else 4. DiscrTypeFunc counts
							// these as 8 and 4 bytes.
							if (temp2[4 + Offset] != "Double")
							{
								GenericClass[Index].Function[NumFun].TipoPar[Par] = 4;

							}
							else
							{
								GenericClass[Index].Function[NumFun].TipoPar[Par] = 6;
							}

							GenericClass[Index].Function[NumFun].NomeTipoPar[Par] = temp2[4 + Offset];
							GenericClass[Index].Function[NumFun].NomePar[Par] = temp2[5 + Offset];

							Offset += 2;
						}

						NumFun++;
						if (NumFun == TotFun)
						{
							Fnz.Close();
							return true;
						}
						index = 15;//Richiama funzione succ....
						break;
				}
			}
		}


		//Apre il file Fnz per vedere se ci sono istanze generic
		private bool LoadGeneric()
		{
			// Reads "[CLASSGENERIC_FUNCTION]=inst,Type,inst,Type..." as pairs. "Ax,AxCls,Bx,AxCls"
			// gives two instances. An odd last name is dropped, and an empty list gives a length
			// of 0. Without the section the result is false.
			if (!File.Exists(Provider.FunctionFile))
			{
				return false;
			}

			int n = 0;

			string temp;
			string[] temp2;

			TextReader Fnz;

			//Read the file fnz
			Fnz = File.OpenText(Provider.FunctionFile);

			while (true)
			{
				temp = Fnz.ReadLine();
				if (temp == null)
				{
					Fnz.Close();
					return false;
				}
				temp = temp.Trim();

				if (temp.Length == 0 || temp[0] == ';')
				{
					//Si tratta di una riga vuota o di un commento
					continue;
				}

				switch (n)
				{
					case (0)://Ricerca Header [VELRAZO IFS_FRAMEWORK]
						if (temp.IndexOf("[VELRAZO IFS_FRAMEWORK]") == -1)
						{
							Fnz.Close();
							return false;
						}
						n = 10;
						break;

					case (10)://Ricerca Section [CLASSGENERIC_FUNCTION]
						if (temp.IndexOf("[CLASSGENERIC_FUNCTION]=") == -1)
						{
							continue;
						}
						temp = temp.Replace("[CLASSGENERIC_FUNCTION]=", " ").Trim();

						temp2 = temp.Split(',');

						if (temp2.Length == 0)		//Non ci sono istanze associata
						{
							Fnz.Close();
							return true;
						}

						GenericClass = new GnStr[temp2.Length / 2];

						//Legge il contenuto recuperando istanza e tipo
						int m = 0;
						for (int k = 0; k + 1 < temp2.Length; k += 2)
						{
							GenericClass[m].NomeIstanzia = temp2[k];
							GenericClass[m++].TypeClasse = temp2[k + 1];
						}

						Fnz.Close();

						return true;
				}
			}
		}

		//Add File code VTB per accedere alle strutture VTB pubbliche
		private void InsertPublicStruVtb(TextWriter Cfg)
		{
			// Dimension 1 gives a single field; anything else gives an array field.
			string temp;

			for (int n = 0; n < ListStruVtb.Count; n++)
			{
				StruVarVtb = (StruVtb)ListStruVtb[n];

				if (StruVarVtb.Dimension == 1)
				{
					temp = @"			public NgFramework._" + StruVarVtb.Nome + " " + StruVarVtb.Nome + ";";
				}
				else
				{
					temp = @"			public NgFramework._" + StruVarVtb.Nome + "[] " + StruVarVtb.Nome + ";";
				}

				Cfg.WriteLine(temp);
			}
		}

		//Add Files generic code VTB per accedere alle Var generic pubbliche
		private void InsertPublicGenericVarVtb(TextWriter Cfg)
		{
			if (ArrayClass == null)
			{
				return;
			}

			string temp;

			for (int n = 0; n < ArrayClass.Length; n++)
			{
				temp = @"			public NgFramework._" + ArrayClass[n] + " " + ArrayClass[n] + ";";


				Cfg.WriteLine(temp);
			}
		}

		//Add Files function code VTB per accedere alle function pubbliche
		private void InsertPublicFuncVtb(TextWriter Cfg)
		{
			if (ArrayClassFunc == null)
			{
				return;
			}

			string temp;

			for (int n = 0; n < ArrayClassFunc.Length; n++)
			{
				temp = @"			public NgFramework._" + ArrayClassFunc[n] + " " + ArrayClassFunc[n] + ";";

				Cfg.WriteLine(temp);
			}
		}

		//Add code to allocate the structures at 
		private void AllocateStructVtb(TextWriter Cfg)
		{
			// "Int32 n;" is written once, before the first array, so every array loop shares it
			// without redeclaring it.
			string temp;
			bool InRamaInt = false;

			for (int n = 0; n < ListStruVtb.Count; n++)
			{
				StruVarVtb = (StruVtb)ListStruVtb[n];
				if (StruVarVtb.Dimension == 1)
				{
					temp = @"			" + StruVarVtb.Nome + @"= new NgFramework._" + StruVarVtb.Nome + @"(this,0);";
				}
				else
				{
					//Metti la dissgraziata di chicocciola ramo int..
					if (InRamaInt == false)
					{
						InRamaInt = true;
						temp = "			Int32 n;";
						Cfg.WriteLine(temp);
					}
					temp = @"			" + StruVarVtb.Nome + "= new NgFramework._" + StruVarVtb.Nome + @"[" + StruVarVtb.Dimension.ToString() + "];\r\n";
					temp += "			for(n=0;n<" + StruVarVtb.Dimension.ToString() + ";n++)\r\n";
					// Element n gets offset n * TotalByte, so Dimension 3 and TotalByte 20 give 0,
					// 20 and 40.
					temp = temp + "				" + StruVarVtb.Nome + @"[n] = new NgFramework._" + StruVarVtb.Nome + @"(this,n*" + StruVarVtb.TotalByte + ");";
				}
				Cfg.WriteLine(temp);
			}

		}

		private void AllocateGenericVarVtb(TextWriter Cfg)
		{
			if (ArrayClass == null)
			{
				return;
			}

			string temp;

			for (int n = 0; n < ArrayClass.Length; n++)
			{
				temp = @"			" + ArrayClass[n] + @"= new NgFramework._" + ArrayClass[n] + @"(this);";
				Cfg.WriteLine(temp);
			}
		}

		private void AllocateFuncVtb(TextWriter Cfg)
		{
			if (ArrayClassFunc == null)
			{
				return;
			}

			string temp;

			for (int n = 0; n < ArrayClassFunc.Length; n++)
			{
				temp = @"			" + ArrayClassFunc[n] + @"= new NgFramework._" + ArrayClassFunc[n] + @"(this);";
				Cfg.WriteLine(temp);
			}
		}

		/// <summary>
		/// Copies the template to the output, replacing the class-name placeholder, and writes
		/// generated code at five marker lines that must appear in this order. Marker lines
		/// themselves are not copied. A missing marker makes ReadLine return null, and the next
		/// line throws. Text after the last marker is dropped, and the output ends with the
		/// namespace's closing brace.
		/// </summary>
		private void AddFunc()
		{
			string temp;

			// CreateText empties any existing output file.
			TextWriter Cfg = System.IO.File.CreateText(Provider.SolutionName);
			TextReader File = System.IO.File.OpenText(Provider.CsFile);

			//Cerca la sezione per dichiarare le struct pubbliche...
			while (true)
			{
				temp = File.ReadLine();
				temp = temp.Replace("[VELRAZO_NAME_CLASS]", NomeClasse);				//Inserimento nome classe..

				if (temp.Trim() == "// **** PX FRAMEWORK INSERT AUTOMATIC CODE DECLARATION STRUCT VTB ****")
				{
					break;
				}

				Cfg.WriteLine(temp);
			}

			//Scrive le struct VTB pubbliche
			InsertPublicStruVtb(Cfg);

			//Inserisce le class generic pubbliche
			InsertPublicGenericVarVtb(Cfg);

			//Inserisce le class funzioni pubbliche
			InsertPublicFuncVtb(Cfg);

			//Cerca la sezione per allocare le struct VTB..
			while (true)
			{
				temp = File.ReadLine();
				temp = temp.Replace("[VELRAZO_NAME_CLASS]", NomeClasse);				//Inserimento nome classe..
				if (temp.Trim() == "// **** PX FRAMEWORK INSERT AUTOMATIC CODE ALLOCATION STRUCT VTB ****")
				{
					break;
				}
				Cfg.WriteLine(temp);
			}

			//Allocate VTB struct
			AllocateStructVtb(Cfg);

			//Alloca Generic Var
			AllocateGenericVarVtb(Cfg);

			//Alloca funzioni
			AllocateFuncVtb(Cfg);

			//Cerca la seconda sezione per la classe..	
			while (true)
			{
				temp = File.ReadLine();
				temp = temp.Replace("[VELRAZO_NAME_CLASS]", NomeClasse);				//Inserimento nome classe..
				if (temp.Trim() == "// **** PX FRAMEWORK INSERT AUTOMATIC DECLARATION CLASS ****")
				{
					break;
				}
				Cfg.WriteLine(temp);
			}
			//Inserisce le Istanze Generic
			if (GenericClass != null)
			{
				for (int Gen = 0; Gen < GenericClass.Length; Gen++)
				{
					temp = @"		public " + GenericClass[Gen].TypeClasse + @" " + GenericClass[Gen].NomeIstanzia + ";\r\n";
					Cfg.WriteLine(temp);
				}
			}
			//Cerca la sezione per aggiungere la classe absolute..
			while (true)
			{
				temp = File.ReadLine();
				temp = temp.Replace("[VELRAZO_NAME_CLASS]", NomeClasse);				//Inserimento nome classe..
				if (temp.Trim() == "// **** PX FRAMEWORK INSERT AUTOMATIC ADDR VAR INTERPOLA ****")
				{
					break;
				}
				Cfg.WriteLine(temp);
			}

			//Alloca Istanze generic all'intero del framework
			if (GenericClass != null)
			{
				for (int Gen = 0; Gen < GenericClass.Length; Gen++)
				{
					temp = @"			" + GenericClass[Gen].NomeIstanzia + @"=new " + GenericClass[Gen].TypeClasse + "(Cs);\r\n";
					Cfg.WriteLine(temp);
				}
			}

			//Cerca la sezione per aggiungere la classe absolute..
			while (true)
			{
				temp = File.ReadLine();
				temp = temp.Replace("[VELRAZO_NAME_CLASS]", NomeClasse);				//Inserimento nome classe..
				if (temp.Trim() == "// **** PX FRAMEWORK INSERT AUTOMATIC CODE CLASS GENERIC ****")
				{
					File.Close();
					break;
				}
				Cfg.WriteLine(temp);
			}

			//Inserisce le istanze generic e.t.c
			if (GenericClass != null)
			{
				for (int Gen = 0; Gen < GenericClass.Length; Gen++)
				{
					temp = @"	public class " + GenericClass[Gen].TypeClasse + "\r\n";
					temp += @"	{" + "\r\n";
					temp = temp + @"		private " + NomeClasse + " MainCsNg;\r\n";

					//Ctor
					temp += @"		//Ctor" + "\r\n";
					temp = temp + @"		public " + GenericClass[Gen].TypeClasse + @"(" + NomeClasse + " Cs)\r\n";
					temp += @"		{" + "\r\n";
					temp += @"			MainCsNg = Cs;" + "\r\n";
					temp += @"		}" + "\r\n";

					Cfg.WriteLine(temp);

					//Inserisce le varie funzioni dell'istanza
					for (int NFun = 0; NFun < GenericClass[Gen].Function.Length; NFun++)
					{
						temp = DiscrTypeFunc(GenericClass[Gen].Function[NFun]);
						Cfg.WriteLine(temp);
					}

					Cfg.WriteLine("	}");	//Chiude istanza
				}
			}

			Fnz TempFnz;

			//Inserisce le classi 
			if (ArrayClassFunc != null)
			{
				for (int Cf = 0; Cf < ArrayClassFunc.Length; Cf++)
				{
					temp = @"	public class _" + ArrayClassFunc[Cf] + "\r\n";
					temp += @"	{" + "\r\n";
					temp = temp + @"		private " + NomeClasse + " MainCsNg;\r\n";

					//Ctor
					temp += @"		//Ctor" + "\r\n";
					temp = temp + @"		public _" + ArrayClassFunc[Cf] + @"(" + NomeClasse + " Cs)\r\n";
					temp += @"		{" + "\r\n";
					temp += @"			MainCsNg = Cs;" + "\r\n";
					temp += @"		}" + "\r\n";

					Cfg.WriteLine(temp);

					// Function wrappers take their addresses from pagina1.brk and use the same
					// type codes as the FNZ functions.
					for (int n = 0; n < ExportFunction.Count; n++)
					{
						ExportF = (ExpF)ExportFunction[n];

						//Filtra le funzioni della classe esportata
						//Come prima cosa va a creare l'istanza della funz
						//Crea il tipo di funzione
						if (ExportF.Class == ArrayClassFunc[Cf])
						{
							TempFnz.Addr = ExportF.Addr.ToString();
							TempFnz.Help = null;
							TempFnz.IsReAddr = false;
							TempFnz.Nome = ExportF.Nome;
							TempFnz.NomePar = ExportF.NomiPar;
							TempFnz.NomeTipoPar = ExportF.TipiPar;
							TempFnz.ParRet = ExportF.ParRit;

							if (ExportF.TipiPar != null)
							{
								TempFnz.TipoPar = new byte[ExportF.NomiPar.Length];
								for (int m = 0; m < ExportF.NomiPar.Length; m++)
								{
									if (ExportF.TipiPar[m] != "Double")
									{
										TempFnz.TipoPar[m] = 4;
									}
									else
									{
										TempFnz.TipoPar[m] = 6;
									}
								}
							}
							else
							{
								TempFnz.TipoPar = null;
							}

							temp = DiscrTypeFunc(TempFnz);
							Cfg.WriteLine(temp);
						}
					}
					Cfg.WriteLine("	}");	//Conclude classe
				}
			}

			//Inserisce Var SystemVar
			InsertSystemVar(Cfg);

			//Inserisce struct VTB
			for (int n = 0; n < ListStruVtb.Count; n++)
			{
				StruVarVtb = (StruVtb)ListStruVtb[n];
				// VarSystem is replaced by each structure's member list for InsertStru. The system
				// class must therefore be written before this loop, since afterwards VarSystem no
				// longer holds the system variables.
				this.VarSystem = StruVarVtb.StruVar;
				InsertStru(Cfg, StruVarVtb.Nome, StruVarVtb.TotalByte * n);
			}

			//Inserisce Generic var
			if (ArrayClass != null)
			{
				for (int n = 0; n < ArrayClass.Length; n++)
				{
					InsertGenericVar(Cfg, ArrayClass[n]);
				}
			}

			Cfg.WriteLine("}");	//in Namespace
			Cfg.Close();
		}

		//Struct VTB
		private void InsertStru(TextWriter Cfg, string NomeStru, int BaseAddr)
		{
			// The generated class adds BaseAddr, the Index given to its constructor, to each
			// member address, and AllocateStructVtb passes n * TotalByte. MainCsNg is static
			// there, so every instance shares the last value set.
			string temp;

			//Scrive la sezione Classe
			temp = @"	public class _" + NomeStru + "\r\n";
			temp += @"	{" + "\r\n";
			temp = temp + @"		private static " + NomeClasse + " MainCsNg;\r\n";
			temp += "		private Int32 BaseAddr;\r\n";

			//Crea le public par necessarie eventualmente...
			//***************************************
			string PublicPar;
			// The first loop only predicts the PropParam names for the field declarations.
			// ClassProg is then put back, so CreaArrayBase, called in the same member order,
			// writes classes with the same numbers. With ClassProg at 5 and two array members, the
			// fields use PropParam5 and PropParam6, the classes get the same names, and ClassProg
			// ends at 7.
			int NumClass = ClassProg;

			PublicPar = "";

			for (int n = 0; n < VarSystem.Count; n++)
			{
				StruSystemVar = (Vsystem)VarSystem[n];

				if (StruSystemVar.Dimension > 1)
				{
					//Crea public class param
					string AddPar = "PropParam" + ClassProg.ToString();

					temp = temp + "		private " + AddPar + " m" + StruSystemVar.Nome + ";\r\n";
					PublicPar = PublicPar + "			m" + StruSystemVar.Nome + " = new " + AddPar + "(MainCsNg,this);\r\n";

					ClassProg++;
				}
			}

			ClassProg = NumClass;

			//Fine crea par..
			//**************************************


			//Ctor
			temp += @"		//Ctor" + "\r\n";
			temp = temp + @"		public _" + NomeStru + @"(" + NomeClasse + " Cs,Int32 Index)" + "\r\n";
			temp += @"		{" + "\r\n";
			temp += @"			MainCsNg = Cs;" + "\r\n";
			temp += @"			BaseAddr = Index;" + "\r\n";
			if (PublicPar != "")
			{
				temp += PublicPar;
			}

			temp += @"		}" + "\r\n";
			Cfg.WriteLine(temp);

			for (int n = 0; n < VarSystem.Count; n++)
			{
				StruSystemVar = (Vsystem)VarSystem[n];

				temp = @"		public Int32 GetAddr" + StruSystemVar.Nome + @"()" + "\r\n";
				temp += @"		{" + "\r\n";
				temp = temp + @"			return  " + StruSystemVar.Addr.ToString() + "+BaseAddr;\r\n";
				temp += @"		}" + "\r\n";
				Cfg.WriteLine(temp);

				if (StruSystemVar.Dimension > 1)
				{
					temp = CreaArrayBase(StruSystemVar.Type, StruSystemVar.Addr, StruSystemVar.Nome, NomeStru);
				}
				else
				{
					temp = CreaGetSetBase(StruSystemVar.Type, StruSystemVar.Addr, StruSystemVar.Nome);
				}
				Cfg.WriteLine(temp);
			}

			//Scrive la parte finale..
			temp = @"	}" + "\r\n";
			Cfg.WriteLine(temp);
		}

		//Inserisce la Generic var
		private void InsertGenericVar(TextWriter Cfg, string Class)
		{
			string temp;

			temp = @"	public class _" + Class + "\r\n";
			temp += @"	{" + "\r\n";
			temp = temp + @"		private static " + NomeClasse + " MainCsNg;\r\n";

			//Crea le public par necessarie eventualmente...
			//***************************************
			string PublicPar = "";

			if (ArrayClass != null)
			{
				// Counts only this class's array variables, the same filter used by the loop that
				// writes them.
				int NumClass = ClassProg;

				for (int n = 0; n < ArrayGenericVar.Count; n++)
				{
					this.GenericVar = (Vsystem)ArrayGenericVar[n];

					if (GenericVar.Dimension > 1)
					{
						if (GenericVar.ClassName == Class)
						{
							//Crea public class param
							string AddPar = "PropParam" + ClassProg.ToString();

							temp = temp + "		private " + AddPar + " m" + GenericVar.Nome + ";\r\n";
							PublicPar = PublicPar + "			m" + GenericVar.Nome + " = new " + AddPar + "(MainCsNg);\r\n";

							ClassProg++;
						}
					}
				}

				ClassProg = NumClass;
			}

			//Fine crea par..
			//**************************************


			//Ctor
			temp += @"		//Ctor" + "\r\n";
			temp = temp + @"		public _" + Class + @"(" + NomeClasse + " Cs)" + "\r\n";
			temp += @"		{" + "\r\n";
			temp += @"			MainCsNg = Cs;" + "\r\n";

			if (PublicPar != "")
			{
				temp += PublicPar;
			}

			temp += @"		}" + "\r\n";
			Cfg.WriteLine(temp);

			//Scrive il corpo funzione
			for (int n = 0; n < ArrayGenericVar.Count; n++)
			{
				GenericVar = (Vsystem)ArrayGenericVar[n];
				if (GenericVar.ClassName != Class)
				{
					continue;
				}

				temp = @"		public Int32 GetAddr" + GenericVar.Nome + @"()" + "\r\n";
				temp += @"		{" + "\r\n";
				temp = temp + @"			return  " + GenericVar.Addr.ToString() + ";\r\n";
				temp += @"		}" + "\r\n";
				Cfg.WriteLine(temp);

				if (GenericVar.Dimension > 1)
				{
					temp = CreaArray(GenericVar.Type, GenericVar.Addr, GenericVar.Nome);
				}
				else
				{
					temp = CreaGetSet(GenericVar.Type, GenericVar.Addr, GenericVar.Nome);
				}

				Cfg.WriteLine(temp);
			}

			//Scrive la parte finale..
			temp = @"	}" + "\r\n";
			Cfg.WriteLine(temp);
		}

		//System var
		private void InsertSystemVar(TextWriter Cfg)
		{
			string temp;

			temp = @"	public class _System_Var" + "\r\n";
			temp += @"	{" + "\r\n";
			temp = temp + @"		private static " + NomeClasse + " MainCsNg;\r\n";

			//Crea le public par necessarie eventualmente...
			//***************************************
			string PublicPar, Nome;
			// Uses the same numbering scheme as InsertStru.
			int NumClass = ClassProg;

			PublicPar = "";

			for (int n = 0; n < VarSystem.Count; n++)
			{
				StruSystemVar = (Vsystem)VarSystem[n];

				if (StruSystemVar.Dimension > 1)
				{
					//Crea public class param
					Nome = "PropParam" + ClassProg.ToString();

					temp = temp + "		private " + Nome + " m" + StruSystemVar.Nome + ";\r\n";
					PublicPar = PublicPar + "			m" + StruSystemVar.Nome + " = new " + Nome + "(MainCsNg);\r\n";
					ClassProg++;
				}
			}

			ClassProg = NumClass;

			//Fine crea par..
			//**************************************


			//Ctor
			temp += @"		//Ctor" + "\r\n";
			temp = temp + @"		public _System_Var(" + NomeClasse + " Cs)" + "\r\n";
			temp += @"		{" + "\r\n";
			temp += @"			MainCsNg = Cs;" + "\r\n";
			if (PublicPar != "")
			{
				temp += PublicPar;
			}

			temp += @"		}" + "\r\n";
			Cfg.WriteLine(temp);


			for (int n = 0; n < VarSystem.Count; n++)
			{
				StruSystemVar = (Vsystem)VarSystem[n];

				temp = @"		public Int32 GetAddr" + StruSystemVar.Nome + @"()" + "\r\n";
				temp += @"		{" + "\r\n";
				temp = temp + @"			return  " + StruSystemVar.Addr.ToString() + ";\r\n";
				temp += @"		}" + "\r\n";
				Cfg.WriteLine(temp);

				if (StruSystemVar.Dimension > 1)
				{
					temp = CreaArray(StruSystemVar.Type, StruSystemVar.Addr, StruSystemVar.Nome);
				}
				else
				{
					temp = CreaGetSet(StruSystemVar.Type, StruSystemVar.Addr, StruSystemVar.Nome);
				}
				Cfg.WriteLine(temp);
			}

			//Scrive la parte finale
			temp = @"	}" + "\r\n";
			Cfg.WriteLine(temp);

		}

		//Discrimina il tipo di variabile da usare..
		//Crea le get set necessaria per proprietà "As Long" o scalare..
		private string CreaGetSetBase(string Tipo, int AddrBase, string Nome)
		{
			// Builds a scalar property for a structure member, whose address is AddrBase plus the
			// instance's BaseAddr.
			string temp;
			string Param, Param2;

			Param = Param2 = "";

			if (Tipo == "CHAR")
			{
				Tipo = "SByte";
				Param = @"MainCsNg.ReadSbyte(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteSbyte(" + AddrBase.ToString() + "+BaseAddr";
			}

			if (Tipo == "UCHAR")
			{
				Tipo = "Byte";
				Param = @"MainCsNg.ReadByte(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteByte(" + AddrBase.ToString() + "+BaseAddr";
			}

			if (Tipo == "INT")
			{
				Tipo = "Int16";
				Param = @"MainCsNg.ReadInt16(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteInt16(" + AddrBase.ToString() + "+BaseAddr";
			}

			if (Tipo == "UINT")
			{
				Tipo = "UInt16";
				Param = @"MainCsNg.ReadUint16(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteUint16(" + AddrBase.ToString() + "+BaseAddr";
			}

			if (Tipo == "LONG")
			{
				Tipo = "Int32";
				Param = @"MainCsNg.ReadInt32(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteInt32(" + AddrBase.ToString() + "+BaseAddr";
			}

			if (Tipo == "FLOAT")
			{
				Tipo = "Double";
				Param = @"MainCsNg.ReadDouble(" + AddrBase.ToString() + "+BaseAddr);";
				Param2 = @"MainCsNg.WriteDouble(" + AddrBase.ToString() + "+BaseAddr";
			}

			temp = @"		//Standard property Let Set definition" + "\r\n";
			temp = temp + @"		public " + Tipo + " " + Nome + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			get { return  " + Param + "}\r\n";
			temp = temp + @"			set { " + Param2 + ",value);}\r\n";
			temp = temp + @"		}" + "\r\n";

			return temp;
		}

		//Discrimina il tipo di variabile da usare..
		//Crea le get set necessaria per proprietà "As Long" o scalare..
		private string CreaGetSet(string Tipo, int AddrBase, string Nome)
		{
			string temp;
			string Param, Param2;

			Param = Param2 = "";

			if (Tipo == "CHAR")
			{
				Tipo = "SByte";
				Param = @"MainCsNg.ReadSbyte(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteSbyte(" + AddrBase.ToString();
			}

			if (Tipo == "UCHAR")
			{
				Tipo = "Byte";
				Param = @"MainCsNg.ReadByte(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteByte(" + AddrBase.ToString();
			}

			if (Tipo == "INT")
			{
				Tipo = "Int16";
				Param = @"MainCsNg.ReadInt16(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteInt16(" + AddrBase.ToString();
			}

			if (Tipo == "UINT")
			{
				Tipo = "UInt16";
				Param = @"MainCsNg.ReadUint16(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteUint16(" + AddrBase.ToString();
			}

			if (Tipo == "LONG")
			{
				Tipo = "Int32";
				Param = @"MainCsNg.ReadInt32(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteInt32(" + AddrBase.ToString();
			}

			if (Tipo == "FLOAT")
			{
				Tipo = "Double";
				Param = @"MainCsNg.ReadDouble(" + AddrBase.ToString() + ");";
				Param2 = @"MainCsNg.WriteDouble(" + AddrBase.ToString();
			}

			temp = @"		//Standard property Let Set definition" + "\r\n";
			temp = temp + @"		public " + Tipo + " " + Nome + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			get { return  " + Param + "}\r\n";
			temp = temp + @"			set { " + Param2 + ",value);}\r\n";
			temp = temp + @"		}" + "\r\n";

			return temp;
		}

		//Create a proprietà use array
		private string CreaArrayBase(string Tipo, int AddrBase, string Nome, string NomeStru)
		{
			// The indexer class is nested inside _NomeStru, which lets it read that class's
			// private BaseAddr. Elements step by type size: 1 for CHAR and UCHAR, 2 for INT and
			// UINT, 4 for LONG and 8 for FLOAT. A LONG at 100 with index 3 and BaseAddr 40 is read
			// at 152.
			string temp;

			string NomeClass = @"PropParam" + ClassProg.ToString();

			//Prima fa scrivere le proprietà per la classe..
			temp = @"		//Array property Let Set definition" + "\r\n";
			temp = temp + @"		public class " + NomeClass + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			private static " + NomeClasse + " MainCsNg;\r\n";
			temp = temp + @"			private _" + NomeStru + " MyStru;\r\n";

			//Ctor
			temp = temp + @"			//Ctor" + "\r\n";
			temp = temp + @"			public " + NomeClass + @"(" + NomeClasse + " Cs,_" + NomeStru + " Mstru)" + "\r\n";
			temp = temp + @"			{" + "\r\n";
			temp = temp + @"				MainCsNg = Cs;" + "\r\n";
			temp = temp + @"				MyStru = Mstru;" + "\r\n";
			temp = temp + @"			}" + "\r\n";


			string Param, Param2;

			Param = Param2 = "";

			if (Tipo == "CHAR")
			{
				Tipo = "SByte";
				Param = @"MainCsNg.ReadSbyte(" + AddrBase.ToString() + "+index+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteSbyte(" + AddrBase.ToString() + "+index+MyStru.BaseAddr";
			}

			if (Tipo == "UCHAR")
			{
				Tipo = "Byte";
				Param = @"MainCsNg.ReadByte(" + AddrBase.ToString() + "+index+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteByte(" + AddrBase.ToString() + "+index+MyStru.BaseAddr";
			}

			if (Tipo == "INT")
			{
				Tipo = "Int16";
				Param = @"MainCsNg.ReadInt16(" + AddrBase.ToString() + "+(index*2)+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteInt16(" + AddrBase.ToString() + "+(index*2)+MyStru.BaseAddr";
			}

			if (Tipo == "UINT")
			{
				Tipo = "UInt16";
				Param = @"MainCsNg.ReadUint16(" + AddrBase.ToString() + "+(index*2)+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteUint16(" + AddrBase.ToString() + "+(index*2)+MyStru.BaseAddr";
			}

			if (Tipo == "LONG")
			{
				Tipo = "Int32";
				Param = @"MainCsNg.ReadInt32(" + AddrBase.ToString() + "+(index*4)+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteInt32(" + AddrBase.ToString() + "+(index*4)+MyStru.BaseAddr";
			}

			if (Tipo == "FLOAT")
			{
				Tipo = "Double";
				Param = @"MainCsNg.ReadDouble(" + AddrBase.ToString() + "+(index*8)+MyStru.BaseAddr);";
				Param2 = @"MainCsNg.WriteDouble(" + AddrBase.ToString() + "+(index*8)+MyStru.BaseAddr";
			}

			temp = temp + @"			public " + Tipo + " this[int index]" + "\r\n";
			temp = temp + @"			{" + "\r\n";
			temp = temp + @"				get { return  " + Param + "}\r\n";
			temp = temp + @"				set { " + Param2 + ",value);}\r\n";
			temp = temp + @"			}" + "\r\n";
			temp = temp + @"		}" + "\r\n";

			temp = temp + @"		public " + NomeClass + " " + Nome + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			get { return  m" + Nome + ";}\r\n";
			temp = temp + @"			set { m" + Nome + "=value;}\r\n";
			temp = temp + @"		}" + "\r\n";

			//Incrementa il progressivo per la creazione di un'altra classe struct...
			ClassProg++;

			// ClassProg has just advanced once for the written class, which keeps it in step with
			// the names predicted in InsertStru, InsertGenericVar and InsertSystemVar.
			return temp;
		}
		private string CreaArray(string Tipo, int AddrBase, string Nome)
		{
			string temp;

			// Works like CreaArrayBase without a structure base. ClassProg must match the
			// prediction made by the caller.
			string NomeClass = @"PropParam" + ClassProg.ToString();

			//Prima fa scrivere le proprietà per la classe..
			temp = @"		//Array property Let Set definition" + "\r\n";
			temp = temp + @"		public class " + NomeClass + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			private static " + NomeClasse + " MainCsNg;\r\n";

			//Ctor
			temp = temp + @"			//Ctor" + "\r\n";
			temp = temp + @"			public " + NomeClass + @"(" + NomeClasse + " Cs)" + "\r\n";
			temp = temp + @"			{" + "\r\n";
			temp = temp + @"				MainCsNg = Cs;" + "\r\n";
			temp = temp + @"			}" + "\r\n";


			string Param, Param2;

			Param = Param2 = "";

			if (Tipo == "CHAR")
			{
				Tipo = "SByte";
				Param = @"MainCsNg.ReadSbyte(" + AddrBase.ToString() + "+index);";
				Param2 = @"MainCsNg.WriteSbyte(" + AddrBase.ToString() + "+index";
			}

			if (Tipo == "UCHAR")
			{
				Tipo = "Byte";
				Param = @"MainCsNg.ReadByte(" + AddrBase.ToString() + "+index);";
				Param2 = @"MainCsNg.WriteByte(" + AddrBase.ToString() + "+index";
			}

			if (Tipo == "INT")
			{
				Tipo = "Int16";
				Param = @"MainCsNg.ReadInt16(" + AddrBase.ToString() + "+(index*2));";
				Param2 = @"MainCsNg.WriteInt16(" + AddrBase.ToString() + "+(index*2)";
			}

			if (Tipo == "UINT")
			{
				Tipo = "UInt16";
				Param = @"MainCsNg.ReadUint16(" + AddrBase.ToString() + "+(index*2));";
				Param2 = @"MainCsNg.WriteUint16(" + AddrBase.ToString() + "+(index*2)";
			}

			if (Tipo == "LONG")
			{
				Tipo = "Int32";
				Param = @"MainCsNg.ReadInt32(" + AddrBase.ToString() + "+(index*4));";
				Param2 = @"MainCsNg.WriteInt32(" + AddrBase.ToString() + "+(index*4)";
			}

			if (Tipo == "FLOAT")
			{
				Tipo = "Double";
				Param = @"MainCsNg.ReadDouble(" + AddrBase.ToString() + "+(index*8));";
				Param2 = @"MainCsNg.WriteDouble(" + AddrBase.ToString() + "+(index*8)";
			}

			temp = temp + @"			public " + Tipo + " this[int index]" + "\r\n";
			temp = temp + @"			{" + "\r\n";
			temp = temp + @"				get { return  " + Param + "}\r\n";
			temp = temp + @"				set { " + Param2 + ",value);}\r\n";
			temp = temp + @"			}" + "\r\n";
			temp = temp + @"		}" + "\r\n";

			temp = temp + @"		public " + NomeClass + " " + Nome + "\r\n";
			temp = temp + @"		{" + "\r\n";
			temp = temp + @"			get { return  m" + Nome + ";}\r\n";
			temp = temp + @"			set { m" + Nome + "=value;}\r\n";
			temp = temp + @"		}" + "\r\n";

			//Incrementa il progressivo per la creazione di un'altra classe...
			ClassProg++;

			return temp;
		}

		


		//Input type and build function type..
		private string DiscrTypeFunc(Fnz Function)
		{
			// Writes a wrapper that packs the arguments and calls MainCsNg.CallIfs with the
			// address, the return size in bytes, the parameter count, the argument bytes and the
			// type codes.
			string temp = "";
			byte NumPar;
			int index;

			if (Function.Help != null)
			{
				//Crea le linee di commento..
				for (index = 0; index < Function.Help.Length; index++)
				{
					// Help lines are written as they are, so they must be valid C# at that place,
					// such as comment lines.
					temp = temp + @"		" + Function.Help[index] + "\r\n";
				}
			}

			temp = temp + @"		public " + Function.ParRet + " " + Function.Nome + "(";

			if (Function.NomePar == null)
			{
				temp = temp + ")\r\n";
			}
			else
			{
				for (int n = 0; n < Function.NomePar.Length; n++)
				{
					if (n != (Function.NomePar.Length - 1))
					{
						temp = temp + Function.NomeTipoPar[n] + " " + Function.NomePar[n] + ",";
					}
					else
					{
						temp = temp + Function.NomeTipoPar[n] + " " + Function.NomePar[n];
					}
				}

				temp = temp + ")\r\n";
			}

			temp = temp + @"		{" + "\r\n";
			if (Function.ParRet != "void")
			{
				temp = temp + @"			" + Function.ParRet + " ValRet;" + "		//Return Value" + "\r\n";
			}
			temp = temp + @"			Byte[] RetVal;" + @"		//Array Function Return Value" + "\r\n";

			int TotParByte = 0;

			if (Function.NomePar != null)
			{
				temp = temp + @"			Byte[] _Temp1=new Byte[8];" + @"		//Byte Array Type Param" + "\r\n";
				temp = temp + @"			Byte[] TypeParam;" + @"		//Byte Array Type Param" + "\r\n";
				temp = temp + @"			Byte[] Param;" + @"		//Byte Array Param" + "\r\n";

				NumPar = (byte)Function.NomePar.Length;

				temp = temp + @"			TypeParam=new Byte[" + NumPar.ToString() + @"];" + @"		//Array Dimension" + "\r\n";

				//Calcola il totale parametri da mandare a NG..
				int m = NumPar;

				// TypeParam is filled in reverse, with the first parameter at the last index. Each
				// non-Double argument counts as 4 bytes and a Double as 8.
				for (index = 0; index < NumPar; index++)
				{
					if (Function.TipoPar[index] == 6)
					{
						TotParByte += 8;
					}
					else
					{
						TotParByte += Function.TipoPar[index];
					}

					temp = temp + @"			TypeParam[" + (m - 1).ToString() + "]=" + Function.TipoPar[index].ToString() + @";" + @"		// Copy Format Value" + "\r\n";

					m--;
				}

				temp = temp + @"			Param=new Byte[" + TotParByte.ToString() + @"];" + @"		//Array Dimension" + "\r\n";

				int Offset = 0;

				//Copia in Brk form...
				m = NumPar - 1;
				// Bytes are also packed from the last parameter to the first, little-endian, with
				// each non-Double in a zero-filled 4-byte slot. For (Int16 a, Double b), TypeParam
				// is {6, 4}, b fills bytes 0 to 7 and a fills bytes 8 to 11, 12 bytes in all.
				for (int n = 0; n < NumPar; n++)
				{
					if (Function.NomeTipoPar[m] == "Double")
					{
						temp = temp + "			_Temp1=BitConverter.GetBytes(" + Function.NomePar[m] + ");\r\n";
						temp = temp + "			Param[" + Offset.ToString() + "]=_Temp1[0];\r\n";
						temp = temp + "			Param[" + (Offset + 1).ToString() + "]=_Temp1[1];\r\n";
						temp = temp + "			Param[" + (Offset + 2).ToString() + "]=_Temp1[2];\r\n";
						temp = temp + "			Param[" + (Offset + 3).ToString() + "]=_Temp1[3];\r\n";
						temp = temp + "			Param[" + (Offset + 4).ToString() + "]=_Temp1[4];\r\n";
						temp = temp + "			Param[" + (Offset + 5).ToString() + "]=_Temp1[5];\r\n";
						temp = temp + "			Param[" + (Offset + 6).ToString() + "]=_Temp1[6];\r\n";
						temp = temp + "			Param[" + (Offset + 7).ToString() + "]=_Temp1[7];\r\n";

						m--;
						Offset += 8;
						continue;
					}

					if (Function.NomeTipoPar[m] == "Int32")
					{
						temp = temp + @"			Param[" + Offset.ToString() + "]=(Byte)" + Function.NomePar[m] + ";\r\n";
						temp = temp + @"			Param[" + (Offset + 1).ToString() + "]=(Byte)(" + Function.NomePar[m] + ">>8);\r\n";
						temp = temp + @"			Param[" + (Offset + 2).ToString() + "]=(Byte)(" + Function.NomePar[m] + ">>16);\r\n";
						temp = temp + @"			Param[" + (Offset + 3).ToString() + "]=(Byte)(" + Function.NomePar[m] + ">>24);\r\n";

						m--;
						Offset += 4;
						continue;
					}

					if (Function.NomeTipoPar[m] == "Byte")
					{
						temp = temp + @"			Param[" + Offset.ToString() + "]=" + Function.NomePar[m] + ";\r\n";
						temp = temp + @"			Param[" + (Offset + 1).ToString() + "]=0;\r\n";
						temp = temp + @"			Param[" + (Offset + 2).ToString() + "]=0;\r\n";
						temp = temp + @"			Param[" + (Offset + 3).ToString() + "]=0;\r\n";

						m--;
						Offset += 4;
						continue;
					}

					if (Function.NomeTipoPar[m] == "SByte")
					{
						temp = temp + @"			Param[" + Offset.ToString() + "]=(Byte)" + Function.NomePar[m] + ";\r\n";
						temp = temp + @"			Param[" + (Offset + 1).ToString() + "]=0;\r\n";
						temp = temp + @"			Param[" + (Offset + 2).ToString() + "]=0;\r\n";
						temp = temp + @"			Param[" + (Offset + 3).ToString() + "]=0;\r\n";

						m--;
						Offset += 4;
						continue;
					}

					if (Function.NomeTipoPar[m] == "Int16" || Function.NomeTipoPar[m] == "UInt16")
					{
						temp = temp + @"			Param[" + Offset.ToString() + "]=(Byte)" + Function.NomePar[m] + ";\r\n";
						temp = temp + @"			Param[" + (Offset + 1).ToString() + "]=(Byte)(" + Function.NomePar[m] + ">>8);\r\n";
						temp = temp + @"			Param[" + (Offset + 2).ToString() + "]=0;\r\n";
						temp = temp + @"			Param[" + (Offset + 3).ToString() + "]=0;\r\n";

						m--;
						Offset += 4;
						continue;
					}
				}
			}
			else
			{
				NumPar = 0;		//Non ci sono parametri..
			}

			int NumByteValRet = 0;
			switch (Function.ParRet)
			{
				case ("void")://Type return...
					NumByteValRet = 0;
					break;

				case ("Byte"):
					NumByteValRet = 1;
					break;

				case ("Int16"):
					NumByteValRet = 2;
					break;

				case ("SByte"):
					NumByteValRet = 1;
					break;

				case ("UInt16"):
					NumByteValRet = 2;
					break;

				case ("Int32"):
					NumByteValRet = 4;
					break;

				case ("Double"):
					NumByteValRet = 8;
					break;
			}
			//Chiama l'indirizzo assoluto della funzione...
			if (NumPar != 0)
			{
				// Without parameters, both arrays are passed as null.
				temp = temp + @"			RetVal=MainCsNg.CallIfs(" + Function.Addr + "," + NumByteValRet.ToString() + "," + NumPar.ToString() + @",Param,TypeParam);" + "		 //Call Function" + "\r\n";
			}
			else
			{
				temp = temp + @"			RetVal=MainCsNg.CallIfs(" + Function.Addr + "," + NumByteValRet.ToString() + "," + NumPar.ToString() + @",null,null);" + "		 //Call Function" + "\r\n";
			}

			if (NumByteValRet > 0)
			{
				switch (Function.ParRet)
				{
					case ("Byte"):
						temp = temp + @"			ValRet=RetVal[0];" + "\r\n";
						temp = temp + @"			return(ValRet);" + "\r\n";
						break;

					case ("SByte"):
						temp = temp + @"			ValRet=(SByte)RetVal[0];" + "\r\n";
						temp = temp + @"			return(ValRet);" + "\r\n";
						break;

					case ("Int16"):
						// Return bytes are little-endian, so {0x34, 0x12} gives 0x1234.
						temp = temp + @"			ValRet=RetVal[1];" + "\r\n";
						temp = temp + @"			ValRet=(Int16)(ValRet<<8);" + "\r\n";
						temp = temp + @"			ValRet+=RetVal[0];" + "\r\n";
						temp = temp + @"			return(ValRet);" + "\r\n";
						break;

					case ("UInt16"):
						temp = temp + @"			ValRet=RetVal[1];" + "\r\n";
						temp = temp + @"			ValRet=(UInt16)(ValRet<<8);" + "\r\n";
						temp = temp + @"			ValRet+=RetVal[0];" + "\r\n";
						temp = temp + @"			return(ValRet);" + "\r\n";
						break;

					case ("Int32"):
						temp = temp + @"			ValRet=RetVal[3];" + "\r\n";
						temp = temp + @"			ValRet=(Int32)(ValRet<<8);" + "\r\n";
						temp = temp + @"			ValRet+=RetVal[2];" + "\r\n";
						temp = temp + @"			ValRet=(Int32)(ValRet<<8);" + "\r\n";
						temp = temp + @"			ValRet+=RetVal[1];" + "\r\n";
						temp = temp + @"			ValRet=(Int32)(ValRet<<8);" + "\r\n";
						temp = temp + @"			ValRet+=RetVal[0];" + "\r\n";
						temp = temp + @"			return(ValRet);" + "\r\n";
						break;

					case ("Double"):
						// A Double return only raises this message.
						ShowErrorMessage("Impossile ritornare un Float dalla funzione : " + Function.Nome + "\nI tipi ammessi sono VOID e LONG..");
						break;
				}
			}

			temp = temp + @"		}" + "\r\n";

			return temp;
		}



		void ShowErrorMessage(string msg)
		{
			// Without a Provider, messages are dropped.
			if (Provider != null)
			{
				Provider.ShowErrorMessage(msg);
			}
		}

		void ShowCompilerMessage(System.Drawing.Color color, string msg)
		{
			if (Provider != null)
			{
				Provider.ShowCompilerMessage(color, msg);
			}
		}
	}
}
