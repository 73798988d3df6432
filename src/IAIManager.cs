/*
 * Event listener that is told when the AI manager has finished.
 */
using UnityEngine;


public interface IAIManager : IXEventListener {
    void AIManagerFinished();
}
