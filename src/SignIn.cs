/*
 * Persistent object that tries platform sign-in once at startup through Unity's Social API and
 * records a success in a flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignIn : MonoBehaviour
{
    bool loggedIn = false;

    void Awake()
    {
        // Keeps this object alive through later scene loads.
        DontDestroyOnLoad(transform.gameObject);
    }
    void Start()
    {
        if (!loggedIn)
        {
            StartCoroutine(LogIn());
        }
    }

    IEnumerator LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                loggedIn = true;
                Debug.LogWarning("Login successful!");
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
        // The coroutine yields once after starting sign-in; the result arrives later through the
        // callback.
        yield return null;
    }

}
