/*
 * Provides a static Log method that accepts any message and discards it.
 */
using UnityEngine;

public class FDebug {
    public static void Log(object msg) {
    }
}
