/*
 * Declares an empty GlobalDefine class with no members or behavior.
 */
using UnityEngine;


class GlobalDefine {
}
