namespace Branetec.Modeling.GenDocCLI.Cardboard {
	using Borland.Together.OpenAPI3.IDECore.Progress;

	/// <summary>
	/// Count and label are only stored and never displayed; cancellation is never requested, so
	/// callers run to completion.
	/// </summary>
	public class XIdeProgress : IIdeProgress 
	{
		private string label;
		private int count;
		
		public XIdeProgress(string label)
		{
			Label = label;
		}
		
		public bool Started {
			get {
				return true;
			}
		}

		public void Stop() 
		{
			//nothing
		}
		
		public int Count 
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}
		
		public string Label 
		{
			get
			{
				return label;
			}
			set
			{
				label = value;	
			}
		}
		
		public void SetProgress(int count, string label)
		{
			Count = count;
			Label = label;
		}

		public bool CancelRequested {
			get {
				return false;
			}
		}
	}
}
