using UnityEngine;

public static class My2DMath
{

    // Returns -360 to 360
    public static float AngleBetweenVecotrs(Vector2 vec1, Vector2 vec2) {

        Vector2 v2Diff = vec2 - vec1;

        // Get multiple by to get negative angle if y less than target
        float multiple = (vec2.y < vec1.y ? -1.0f : 1.0f);
        return (Vector2.Angle(Vector2.right, v2Diff) * multiple);
    }

    // Returns 0 to 360
    public static float AngleBetweenVectors360(Vector2 vec1, Vector2 vec2) {
        
        Vector2 v2Diff = vec2 - vec1;

        // Angle is measured the other way round if y less than target
        bool bNegative = (vec2.y < vec1.y);
        // Measured counterclockwise from +x: a difference of (0, -1) gives 90, then 270.
        float angle = Vector2.Angle(Vector2.right, v2Diff);

        if (bNegative) {
            angle = 360.0f - angle;
        }

        return angle;
    }

    /**
    * Gets the Difference between 2 angles
    * 
    * angle1     - First angle in degrees
    * 
    * angle2     - Second angle in degrees
    * 
    * return     - Difference in degrees, between angle1 and angle2
    * 
    */
    public static float GetSmallerDiffBetweenAngles360(float fAngle1, float fAngle2) {
        float fAngleDiff = 0.0f;

        if (fAngle2 > fAngle1) {
            fAngleDiff = (fAngle2 - fAngle1);

            // max 360 - min 360 - small angular difference
            float fAngle = 360 - fAngle2 + fAngle1;

            // Find smaller angle counter clock direction rotation
            if (fAngle < fAngleDiff) {
                fAngleDiff = -fAngle;
            }
        }
        else {
            fAngleDiff = (fAngle1 - fAngle2);

            // max 360 - max 360 - small angular difference
            float fAngle = 360 - fAngle1 + fAngle2;

            if (fAngle < fAngleDiff) {
                fAngleDiff = fAngle;
            }
            // else clock wise angle is smaller
            else {
                fAngleDiff = fAngleDiff * -1.0f;
            }
        }

        return fAngleDiff;
    }
}
