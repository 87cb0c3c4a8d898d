using UnityEngine;

// What the editor gizmo is doing with the selected element.
public enum GizmoModeType {
	NONE,
	TRANSLATE,
	ROTATE,
	ERASEPRESSED,
	MIRRORPRESSED
}
