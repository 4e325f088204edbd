/*
 * Hands a bezier animation to the shared BezierAnimationHandler with the stored image path, then
 * notifies the optional controller.
 */
using UnityEngine;

public class SCUIStar {
    SCBezierEffectControlLayer controller;
    public string imagePath;

    public SCUIStar (string img, SCBezierEffectControlLayer cont) {
        controller = cont;
        imagePath = img;
    }

    public void applyBezierEffect (kBezierEffectType bezierType, Vector3 startPos, float animationInterval, int count, float delayTime = 0.0f) {
        if (BezierAnimationHandler.instance != null) {
            BezierAnimationHandler.instance.InstantiateBezierObject (bezierType, startPos, imagePath, count);
            // The listener is told right after the handler call returns; with no handler, neither
            // happens.
            bezierEffectCallback ();
        }
    }

    void bezierEffectCallback () {
        if (controller != null) {
            controller.bezierEffectCallback (); // Informing the listener.
        }
    }
}
