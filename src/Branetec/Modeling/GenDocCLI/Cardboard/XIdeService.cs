/*
 * Adapts the modeling framework's IDE service interface to the Delphi Open Tools API. Most members
 * return fixed results or do nothing, and a few throw. The real work is source navigation:
 * OpenSourceFileFor resolves a model element to its SCI object, OpenSourceFile takes that object's
 * file and start position, and the private openSourceFile opens the module through ModuleServices
 * and places the cursor. Project-group data is read live from ModuleServices on every ProjectGroup
 * access, while the group file name is cached so GetSolutionName still has a value once no group
 * is loaded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Borland.SCI;
using Borland.SCI.IDEInterop;
using System.Collections;
using Borland.Together.InternalAPI.IDEInterop;
using Borland.Together.UiAPI;
using Borland.Together.OpenAPI3.Model;
using Borland.Together.OpenAPI3.Model.Elements;
using Borland.Together.OpenAPI3.SCI;
using Branetec.Modeling.GenDocCLI.ProjectX;
using Borland.Studio.ToolsAPI;

namespace Branetec.Modeling.GenDocCLI.Cardboard
{
	public class XIdeServiceImpl : IIdeService
	{
		/// <summary>
		/// Set from LocaleUtil at construction and replaceable later through CurrentCulture.
		/// </summary>
		private System.Globalization.CultureInfo m_CurrentCulture;

		/// <summary>
		/// Filled lazily by SupportedLanguages on first read.
		/// </summary>
		private string[] supportedLanguages;

		/// <summary>
		/// Re-reads the live project group on every access and caches its file name when one is
		/// present. When the group is null or its name is empty, the last cached name is returned,
		/// or string.Empty if none was ever seen.
		/// </summary>
		private string cachedGroupFileName
		{
      get
      {
        if (ProjectGroup != null && ProjectGroup.FileName.Length > 0)
        {
          _cachedGroupFileName = ProjectGroup.FileName;
        }
        return _cachedGroupFileName;
      }
		}

    private string _cachedGroupFileName = string.Empty;

    private bool _resetToPointerEnabled = true;

    private bool _fileMonitoringEnable = true;

    private ArrayList _disabledList = new ArrayList();

    private IntPtr _activeWindow = IntPtr.Zero;

		public XIdeServiceImpl()
		{
			this.m_CurrentCulture = LocaleUtil.MyCultureInfo;
		}

		/// <summary>
		/// Every access returns the same shared XSolutionSpecific instance.
		/// </summary>
		public IIdeSolutionSpecific SolutionSpecific
		{
			get
      {
				return XSolutionSpecific.Instance;

			}
		}

		public string GetSolutionPath()
		{
			return XProjectHost.ProjectGroupFile;
		}

		public void ActivateLastActiveWindow()
		{
		}

		public string GetSolutionFolder()
		{
      // Takes the folder part of the same group file path that GetSolutionPath returns.
      return Path.GetDirectoryName(XProjectHost.ProjectGroupFile);
		}

    /// <summary>
    /// Perform strict check-out (file according to source control system)
    /// </summary>
    /// <param name="FullFileName"></param>
    /// <returns></returns>
    public bool CheckOutFile(string FullFileName)
    {
      return false; // not supported
    }

    /// <summary>
		/// Opens the source file where the element is located in the Code editor.
		/// </summary>
		/// <param name="element">A model element.</param>
	  public void OpenSourceFileFor(Element element)
	  {
      // A Reference is swapped for its target entity first, so the editor opens the referenced
      // declaration rather than the reference.
      if (element is Reference)
        element = ((Reference)element).getEntity();

	    var sciObject = SciHelperAccess.SciHelper.FindSciElement(element);
      // Elements with no matching SCI object are silently ignored.
      if (sciObject == null)
        return;
	    OpenSourceFile(sciObject);
	  }

	  public void OpenSourceFile(SciObject sciObject)
	  {
	    // Elements from model-only projects have no source file to show.
	    if (sciObject.Project.Kind == SciProjectKind.ProjectModel)
	      return;

	    var file = sciObject.ContainingFile;
      // Nothing is opened when there is no containing file or its qualified name is empty.
      if (file == null || file.QualifiedName == "")
        return;

	    var offset = sciObject.Positions.StartOffset;

	    // Converts the element's start offset into a UTF-8 byte count of the file text before it.
	    // Passing -1 as the line makes openSourceFile position the cursor by offset instead.
	    this.openSourceFile(file.QualifiedName, System.Text.Encoding.UTF8.GetByteCount(file.GetText().Substring(0, offset) + 1), -1);
	  }

	  public void OpenSourceFile(string qualifiedName, int offset)
	  {
	    if (qualifiedName == null)
	      return;
	    this.openSourceFile(qualifiedName, 0, offset);
	  }

	  private void openSourceFile(string fileQualifiedName, int offset, 
	                              int line)
	  {
      var ms = BorlandIDE.ModuleServices;
      // Any exception from OpenModule is swallowed, so a file that cannot be opened behaves like a
      // null module and the method just returns.
      IOTAModule module = null;
	    try
	    {
	      module = ms.OpenModule(fileQualifiedName);
      }
      catch
      {
      }
      if (module == null)
	      return;

      module.ShowFileName(fileQualifiedName);

      // A .NET module positions itself. ShowCode is used when a line is given and ShowCodeOffset
      // otherwise, and the editor-view path below is skipped.
      var dotnetService = module.GetService(typeof (IOTADotNetModule)) as IOTADotNetModule;
      if (dotnetService != null)
      {
	      if (line >= 0)
          dotnetService.ShowCode(line);
        else
          dotnetService.ShowCodeOffset(offset);
	      return;
      }

      var editor = module.CurrentEditor;
      // Without a current editor, the module's first file editor is tried. A failure there leaves
      // editor null, and then no cursor is moved.
      if (editor == null)
      {
        try
        {
          editor = module.ModuleFileEditors(0);
        }
        catch (Exception)
        {
        }
      }

      var sourceEditor = editor as IOTASourceEditor;
      // Only source editors expose edit views that can take a cursor position.
      if (editor != null && sourceEditor != null)
      {
        editor.Show();

        var view = sourceEditor.GetEditView(0);
        if (view != null)
        {
          // With a line, the position starts at column 0 of that line and is converted to an edit
          // position before the cursor is set.
          if (line >= 0)
          {
            var ep = new OTAEditPos(0, line);
            var cp = new OTACharPos(0, line);
            view.ConvertPos(false, ref ep, ref cp);
            view.CursorPos = ep;
          }
          else
          {
            // Without a line, the offset is first turned into a character position, then converted
            // to the edit position the cursor needs.
            var cp = view.PosToCharPos(offset);
            var ep = new OTAEditPos(0, 0);
            view.ConvertPos(false, ref ep, ref cp);
            view.CursorPos = ep;
          }

          // Scrolls the view to the new cursor before repainting, so the target line is visible.
          view.MoveViewToCursor();
	          view.Paint();
      }
	    }
	  }


	  /// <summary>
	  /// Always reports no editor context: a null file name and both offsets -1.
	  /// </summary>
	  public void GetTextEditorContext(out string FileQualifiedName, out int StartOffset, out int EndOffset)
		{
      // Nothing to do because is managed at this moment by the .NET side
			FileQualifiedName = null;
			StartOffset = -1;
			EndOffset = -1;
		}

		public void RefreshPropertyBrowser()
		{
		}


	  public string GetActiveDocumentLanguage()
		{
			return null;
		}

		public string GetActiveDocumentProjectName()
		{
			return null;
		}

		/// <summary>
		/// Always answers that nothing was saved.
		/// </summary>
		public QuerySaveResult QEQS_QuerySaveFile(string FileName, bool NoSaveAs)
		{
      // Not supported currently - used for MDA projects only
			return QuerySaveResult.QS_DidntSave; // not supported
		}

		/// <summary>
		/// Always allows the edit and reports the file as not open in an editor, without checking
		/// the file.
		/// </summary>
		public QueryEditResult QEQS_QueryEditFile(string cachedGroupFileName, QueryEditFlags Flags, bool NoSaveAs, out QueryEditResultFlags ResultFlags)
		{
			ResultFlags = QueryEditResultFlags.RF_Not_opened_in_editor;
			return QueryEditResult.QER_EditOK;
		}

    public void ToolBox_Refresh()
    {
      // NOP
    }

		public void SelectElement(object SciElement, int StartOffset)
		{
		}

    /// <summary>
    /// Finds Open API module associated with Delphi source file containing given Element.
    /// </summary>
    /// <param name="Element"></param>
    /// <returns></returns>
    private IOTAModule findModule(SciObject Element)
    {
      var ms = BorlandIDE.ModuleServices;
      // Deleted elements and deleted files both give null.
      if (Element is SciElement && ((SciElement)Element).Deleted)
        return null;

      SciFile sciFile;
      if (Element is SciFile)
        sciFile = (SciFile) Element;
      else
        sciFile = Element.ContainingFile;

      if (sciFile != null && !sciFile.IsDeleted)
      {
        var filename = sciFile.QualifiedName;
        // An already open module is reused; OpenModule is only called when FindModule finds none.
        var module = ms.FindModule(filename);
        if (module == null)
          module = ms.OpenModule(filename);

        return module;
      }
      return null;
    }

	  public void SelectElement(object Element, int StartOffset, int EndOffset)
		{
		}

    public void ToolBox_ResetToPointer()
    {
			// NOP
    }

		public void ShowModelExplorer(bool Activate)
		{
      // NOP
    }

    public void UpdateClassBrowser()
		{
    }

    public int Menu_AddItem(int MenuGroupId, string Text, int Position, bool BeginGroup, MenuItemClickHandler ClickHandler)
		{
			return 0;
    }

		public int Menu_AddItem(RootMenu Where, string Text, int Position, bool BeginGroup, MenuItemClickHandler ClickHandler)
		{
			return 0;
		}

    /// <summary>
    /// A plain stored flag, true by default.
    /// </summary>
    public bool FileMonitoringEnable
		{
			get
      {
				return this._fileMonitoringEnable;
			}
			set
      {
				this._fileMonitoringEnable = value;
			}
		}

		public bool IsTextEditorActive()
		{
      return false;
    }

    /// <summary>
    /// Called back during EnumThreadWindows
    /// </summary>
    /// <returns>TRUE to continue enumeration</returns>
    private bool DisableWindow(IntPtr hwnd, int lparam)
    {
      return true;
    }

		public void DisableWindowsModal(bool fDisable)
      {
      }

		public string GetSolutionName()
		{
      // Uses the cached name, so the solution name survives after the project group is closed.
      return Path.GetFileNameWithoutExtension(cachedGroupFileName);
    }

    public void OpenURLInInternalBrowser(string URL)
		{
    }

    public void CloseDiagram(string FileName, SaveChanges SaveFlag)
		{
    }

		public void ShowHelpTopicFromKeyword(string keyword)
		{
		}

		public void ShowErrorMessageBox(string Caption, string Text)
		{
    }

		public void ToolBox_ActionCompleted()
		{
			// NOP
    }

		/// <summary>
		/// A plain stored flag, true by default.
		/// </summary>
		public bool ToolboxResetToPointerEnabled
    {
      get
      {
        return this._resetToPointerEnabled;
      }
      set
      {
        this._resetToPointerEnabled = value;
      }
    }

    /// <summary>
    /// Reads always give an empty string, and assigned text is discarded.
    /// </summary>
    public string StatusBarText
    {
      get { return string.Empty; }
      set { }
    }

    public void CreateProjectViaDialog()
    {
    }

    #region IIdeService Members

    public string ToolBox_GetSelectedActionID()
    {
      return null;
    }

    public void SelectElementInCenter(object SciElement, int StartOffset, int EndOffset)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public void OpenDiagram(string fileName)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members


    /// <summary>
    /// Always reports success without contacting source control.
    /// </summary>
    public bool CheckOutProjectFor(Element Element)
    {
      return true;
    }

    #endregion IIdeService Members


    #region IIdeService Members

    public void OpenDiagram(string fileName, bool Activate)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public void updateModified(string fileName)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public IntPtr GetFocus()
    {
      return IntPtr.Zero;
    }

    public void SetFocus(IntPtr ptr)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members


    public QuerySaveResult QEQS_QuerySaveFiles(string[] FileNames, bool[] NoSaveAs)
    {
      return QuerySaveResult.QS_DidntSave; // not supported
    }

    public void ToolBox_ForceSelectCurrentTab()
    {
      // NOP
    }

    #endregion IIdeService Members

    #region IIdeService Members

    /// <summary>
    /// Gives the same fixed answer for every file in the batch as QEQS_QueryEditFile does for one
    /// file.
    /// </summary>
    public QueryEditResult QEQS_QueryEditFiles(string[] FileNames, QueryEditFlags Flags, bool[] NoSaveAs, out QueryEditResultFlags ResultFlags)
    {
      ResultFlags = QueryEditResultFlags.RF_Not_opened_in_editor;
      return QueryEditResult.QER_EditOK;
    }

    public void InitLocale()
    {
    }

    public object Site
    {
      get { return null; }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public System.Globalization.CultureInfo CurrentCulture
    {
      get
      {
        return this.m_CurrentCulture;
      }
      set
      {
        this.m_CurrentCulture = value;
      }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    /// <summary>
    /// Not cached; each read asks ModuleServices for the current main project group, which may be
    /// null.
    /// </summary>
    public IOTAProjectGroup ProjectGroup
    {
      get
      {
        var ms = BorlandIDE.ModuleServices;
        return ms.MainProjectGroup;
      }
    }


    /// <summary>
    /// The property has no getter, and every assignment throws.
    /// </summary>
    public bool PropertyBrowserLocked
    {
      set
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    public void ShowToolWindow(IToolWindow Content)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Each read returns a new FileChangeMonitor. Its Advise and Unadvise do nothing, so registered
    /// callbacks are never invoked.
    /// </summary>
    public IIdeFileChangeMonitor IdeFileChageMonitor
    {
      get
      {
        return new FileChangeMonitor();
      }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public bool SolutionExists
    {
      // The checks short-circuit in order: a missing group, then a null file name, then a file
      // absent on disk each give false.
      get { return this.ProjectGroup!=null && this.ProjectGroup.FileName != null && File.Exists(this.ProjectGroup.FileName); }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public string[] SupportedLanguages
    {
      get
      {
        // Built once with the single language "delphi".
        if (supportedLanguages == null)
        {
          supportedLanguages = new string[] { "delphi" };
        }

        // A copy is returned, so a caller that changes the array cannot alter the cached list.
        return (string[])supportedLanguages.Clone();
      }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public void SearchForUsages(SciObject so)
    {
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public System.Windows.Forms.IWin32Window MainIDEWindow
    {
      get
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    #endregion IIdeService Members

    #region IIdeService Members

    public void AssignParent(Control DialogControl)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion IIdeService Members

  }

  /// <summary>
  /// Both registration methods accept their arguments and ignore them.
  /// </summary>
  class FileChangeMonitor : IIdeFileChangeMonitor
  {
    public void Advise(string FullFileName, FileChangedHandler Callback)
    {
    }

    public void Unadvise(string FullFileName, FileChangedHandler Callback)
    {
    }
  }

}
