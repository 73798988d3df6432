/// <summary>
/// Marks an object that XMonoObject.RegisterEventListener can hold; the event interfaces that
/// extend it declare the calls.
/// </summary>
public interface IXEventListener
{
}
