/*
 * Callback through which an AINationController reports to its owner that it has finished.
 */
using UnityEngine;


public interface IAINationController {
  void IAINationControllerFinished(AINationController controller);
}
