/*
 * Marks an object that XMonoObject.RegisterEventListener can hold; the event interfaces that
 * extend it declare the calls.
 */
public interface IXEventListener {
}
