/*
 * Base component that calls the subclass's Render from OnDrawGizmos while renderEnabled is true;
 * renderColor starts from components (1, 0, 0).
 */
using UnityEngine;

public abstract class XUnityColliderRendererBase : MonoBehaviour
{
    abstract protected void Render();

    public bool renderEnabled = true;
    public Color renderColor = XColorHelper.Create(1.0f,0,0);

    private void OnDrawGizmos()
    {
        if(renderEnabled){ 
            Render();
        }
    }
}
