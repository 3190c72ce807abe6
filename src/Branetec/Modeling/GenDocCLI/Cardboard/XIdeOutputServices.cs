namespace Branetec.Modeling.GenDocCLI.Cardboard
{
	/// <summary>
	/// The IDE output service class.
	/// </summary>
	public class XIdeOutputService : Borland.Together.OpenAPI3.IDECore.Output.IIdeOutput
	{
		private bool quiet;
		private System.Collections.Hashtable panes = new System.Collections.Hashtable();
		
		public XIdeOutputService(bool quiet)
		{
			this.quiet = quiet;
			// Stored under the key "defulat" while the pane's own name is "default"; DefaultPane
			// reads the same key, so both must change together.
			panes.Add("defulat", new XIdeOutputPane("default", quiet, false));
		}

		/// <summary>
		/// The default output pane.
		/// </summary>
		public Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane DefaultPane
		{
			get 
			{
				return (Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane)panes["defulat"];
			}
		}
		
		/// <summary>
		/// Get an output pane by name.
		/// </summary>
		public Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane this[string sName]
		{
			get 
			{
				// Hashtable returns null for an unknown name rather than throwing.
				return (Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane)panes[sName];
			}
		}

		/// <summary>
		/// Add a new output pane by name.
		/// </summary>
		/// <param name="sName">The Name</param>
		/// <returns></returns>
		public Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane Add(string sName)
		{
			// Replaces any pane already held under this name; a null name throws
			// ArgumentNullException.
			panes[sName] = new XIdeOutputPane(sName, quiet, false);
			return (Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane)panes[sName];
		}

		/// <summary>
		/// Always visible; setting it has no effect.
		/// </summary>
		public bool Visible
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
	}
	
	/// <summary>
	/// The IDE Output pane class.
	/// </summary>
	public class XIdeOutputPane : Borland.Together.OpenAPI3.IDECore.Output.IIdeOutputPane
	{
		private string name;
		private bool quiet;
		private bool printPrefix;

		public XIdeOutputPane(string name, bool quiet, bool printPrefix) 
		{
			this.quiet = quiet;
			this.name = name;
			this.printPrefix = printPrefix;
		}
		
		/// <summary>
		/// Output method.
		/// </summary>
		public void OutputText(string sText)
		{
			// Quiet suppresses all output, and null, empty or whitespace-only text is dropped even
			// when not quiet.
			if(!quiet && sText != null && sText.Trim().Length > 0) 
			{
				if(printPrefix) 
				{
					System.Console.WriteLine(string.Format("{0}: {1}", name, sText));
				} 
				else 
				{
					System.Console.WriteLine(sText);
				}
			}
		}
		
		/// <summary>
		/// Output method and explicit activation.
		/// </summary>
		public void OutputText(string sText, bool blnActivate)
		{
			// blnActivate is ignored, since activation has no effect here.
			OutputText(sText);
		}
		
		/// <summary>
		/// Activates the output pane.
		/// </summary>
		public void Activate()
		{
			// nothing
		}
		
		/// <summary>
		/// Clears the entire output pane.
		/// </summary>
		public void Clear()
		{
			// nothing
		}
	}
}
