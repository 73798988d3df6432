/*
 * An object that writes its own log output through a single Log call.
 */
using UnityEngine;

public interface IXLogger {
		void Log();
}
