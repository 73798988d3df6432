/// <summary>
/// An object that saves its state to an XMemoryStream with WriteTo and restores it from one with
/// ReadFrom.
/// </summary>
public interface IXMemoryStream {
		void WriteTo (XMemoryStream memoryStream);
		void ReadFrom (XMemoryStream memoryStream);
}
