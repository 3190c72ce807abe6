namespace Branetec.Modeling.GenDocCLI.Cardboard {
	using Borland.Together.OpenAPI3.IDECore.Progress;

	public class XIdeProgressIndicator : IIdeProgressIndicator 
	{
		public IIdeProgress Start(bool cancelable, int total, string labelFormat)
		{
			return Start(cancelable, total, labelFormat, 0);
		}
		
		public IIdeProgress Start(bool cancelable, int total, string labelFormat, int delay)
		{
			return Start(cancelable, total, labelFormat, delay, false);
		}

		public IIdeProgress Start(bool cancelable, int total, string labelFormat, int delay, bool animated)
		{
			// Total, delay, cancelable and animated are ignored; labelFormat becomes the label
			// unformatted, and the count starts at zero.
			return new XIdeProgress(labelFormat);
		}
	}
}
