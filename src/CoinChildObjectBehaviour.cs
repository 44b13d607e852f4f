/*
 * Forwards a mouse press on its collider, and the end of its disappear step, to UnityEvents set in
 * the inspector; a null event is skipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class CoinChildObjectBehaviour : MonoBehaviour {
    public UnityEvent onClick;
    public UnityEvent onFinish;

	void Start(){}
    void Update(){}

    public void OnMouseDown(){
        if(onClick != null){
            onClick.Invoke();
        }
    }

    public void OnDisappearDone(){
        if(onFinish != null){
            onFinish.Invoke();
        }
    }
}
