/// <summary>
/// Called on an object taken from a game object memory pool when it is woken for reuse.
/// </summary>
public interface IXGameObjectMemoryPoolInterface {
		void AwakeFromGameObjectMemoryPool();
}
