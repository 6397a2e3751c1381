/*
 * Stamps a straight run of disturbances into a water plane's buffer: DrawLine walks integer grid
 * points from (x1, y1) to (x2, y2) using Bresenham's integer stepping. At each point it calls
 * DisturbBufferAt on the hit collider's RealWaterInterface, with force BaseForce scaled by
 * inputForce.
 */
using UnityEngine;

public class BresenhamLineDrawer {
    int BaseForce = 18000000;
    public void DrawLine(int x1, int x2, int y1, int y2, RaycastHit hit, float inputForce) {
        int w = x2 - x1;
        int h = y2 - y1;
        int dx1, dx2, dy1, dy2;
        if (w >= 0) {
            dx1 = 1;
            dx2 = 1;
        }
        else {
            dx1 = -1;
            dx2 = -1;
        }
        if (h >= 0) {
            dy1 = 1;
            dy2 = 1;
        }
        else {
            dy1 = -1;
            dy2 = -1;
        }
        w = Mathf.Abs(w);
        h = Mathf.Abs(h);
        int longest, shortest, numerator, numAdd;
        // The longer axis steps every iteration and the shorter one only when numerator reaches
        // longest. For example, (0,0) to (4,2) gives w=4, h=2 and a starting numerator of 2, and
        // it visits (0,0), (1,1), (2,1), (3,2), (4,2).
        if (w >= h) {
            dx1 = 0;
            dy2 = 0;
            longest = w;
            numerator = (w / 2);
            shortest = h;
            numAdd = w;
        }
        else {
            dy1 = 0;
            dx2 = 0;
            longest = h;
            numerator = (h / 2);
            shortest = w;
            numAdd = h;

        }
        int NumberOfPoints = x1;
        int Point = y1;
        for (int i = 0; i <= numAdd; i++) {
            hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt(NumberOfPoints, Point, (int)(BaseForce * inputForce), false);
            numerator = numerator + shortest;
            if (numerator >= longest) {
                numerator = numerator - longest;
                NumberOfPoints = NumberOfPoints + dx1;
                Point = Point + dy1;
            }
            NumberOfPoints = NumberOfPoints + dx2;
            Point = Point + dy2;
        }
    }
}
