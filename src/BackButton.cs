/*
 * Sends the escape key to the most recently registered OnBack listener, kept on a stack. Panels
 * register through SetUp when they open and call Done when they close, which turns the key back
 * on. Update ignores the key while canPress is false or a cooldown timer is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{
    public static BackButton Instance{ get; set; }

    public bool canPress = true;
    public Stack<OnBack> listenners;
    private float timer;

    void Awake() {
        if(Instance == null) {
            Instance = this;
            listenners = new Stack<OnBack>();
        }
    }

    public void Back(bool isByKeyPressed = false) {
        if(listenners.Count > 0) {
            if(isByKeyPressed) {
                listenners.Peek().OnBack();
            }
            // Listeners whose ToString contains Menu stay on the stack, so they keep receiving
            // later back presses.
            if(!listenners.Peek().ToString().Contains("Menu")) { 
                listenners.Pop();
            }
        }
        else {
            // Done only turns the key back on while the stack is not empty, so an empty stack
            // turns it back on here instead.
            canPress = true;
        }
    }

    public void SetUp(OnBack listenner) {
        if(listenners.Contains(listenner))
            return;

        // The push waits one frame in Set, so the listener is not on the stack until the next
        // frame.
        StartCoroutine(Set(listenner));
    }

    IEnumerator Set(OnBack listenner) {
        yield return null;
        listenners.Push(listenner);
    }

    public void Done() {
        if(listenners.Count > 0) {
            canPress = true;
        }
    }

    void Update()
    {
        if(timer > 0) {
            timer -= Time.deltaTime;
            return;
        }
        if(listenners.Count > 0 && canPress){
            if(Input.GetKeyDown("escape")) {
                canPress = false;
                // This sets the wait before the next press: 1.5 s when the top listener's ToString
                // contains Game, otherwise 0.4 s.
                if(listenners.Peek().ToString().Contains("Game")) {
                    timer = 1.5f;
                }
                else {
                    timer = 0.4f;
                }

                Back(true);
            }
        }
    }
}
