/*
 * Declares a callback delegate type that takes one boolean and returns nothing.
 */
using UnityEngine;

public delegate void OnResHandle(bool flag);
