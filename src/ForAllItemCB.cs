using System;
using UnityEngine;

// ForAllItemCB
// Generic functional callback.
public delegate bool ForAllItemCB(UnityEngine.Object eventData, UnityEngine.Object data);
