/*
 * Resamples a polyline into evenly spaced points along a smooth curve. Each point gets a parameter
 * equal to the running straight-line distance from the first point. x and y are then fitted
 * separately as cubic splines of that parameter, and both splines are evaluated at the same evenly
 * spaced parameters. Fit builds a tridiagonal system for the slope at every knot, and the nested
 * matrix class solves it. Eval then walks the sorted parameters through the knot intervals. An
 * instance keeps the last fit's knots and coefficients, so Fit must run before Eval, as FitAndEval
 * does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Moonlit.Core
{
    public class CubicSpline
    {
        /// <summary>
        /// Per-segment coefficients from Fit, one entry per interval between knots (n-1 entries),
        /// read by EvalSpline.
        /// </summary>
        private float[] _A;
        private float[] _B;
        /// <summary>
        /// Knot positions and values from the last Fit; the caller's arrays are kept by reference,
        /// not copied.
        /// </summary>
        private float[] _XOrig;
        private float[] _YOrig;
        /// <summary>
        /// Segment index where the interval search resumes; Eval resets it to zero, so each
        /// evaluation pass must move forward.
        /// </summary>
        private int _LastIndex;

        public static void Interpolate(float[] x, float[] y, int points, out float[] xs,
            out float[] ys)
        {
            // Needs at least two input points, since Fit reads x[1]. Example: points (0,0), (3,4),
            // (3,10) give dist 0, 5, 11.
            int count = x.Length;
            var dist = new float[count];
            dist[0] = 0f;
            float sum = 0f;
            for (int i = 1; i < count; i++)
            {
                float dx = x[i] - x[i - 1];
                float dy = y[i] - y[i - 1];
                float d = (float)Math.Sqrt(dx * dx + dy * dy);
                sum += d;
                dist[i] = sum;
            }

            // Continuing the example with points = 3: sum 11 gives step 5.5 and eval 0, 5.5, 11.
            // The last value is built by repeated addition, so rounding can leave it slightly off
            // the total distance.
            float step = sum / (points - 1);
            var eval = new float[points];
            eval[0] = 0f;
            for (int i = 1; i < points; i++)
            {
                eval[i] = eval[i - 1] + step;
            }

            // Both fits share dist and eval, so xs[i] and ys[i] describe the same point on the
            // curve.
            var sx = new CubicSpline();
            xs = sx.FitAndEval(dist, x, eval);

            var sy = new CubicSpline();
            ys = sy.FitAndEval(dist, y, eval);
        }

        /// <summary>
        /// Splits the vectors into coordinate arrays and zips the results back into exactly points
        /// vectors.
        /// </summary>
        public static List<Vector2> Interpolate(List<Vector2> input, int points)
        {
            List<Vector2> output = new(points);

            var x1 = input.Select(p => p.x).ToArray();
            var y1 = input.Select(p => p.y).ToArray();
            Interpolate(x1, y1, points, out var x2, out var y2);

            for (int i = 0; i < points; ++i)
            {
                output.Add(new Vector2(x2[i], y2[i]));
            }

            return output;
        }

        /// <summary>
        /// Builds each output item with the parameterless constructor and writes its position
        /// through setter; only getter's x and y of the inputs are read.
        /// </summary>
        public static List<T> Interpolate<T>(List<T> input, Func<T, Vector2> getter, Action<T, Vector2> setter,
            int points) where T : class, new()
        {
            List<T> output = new(points);

            var x1 = input.Select(p => getter(p).x).ToArray();
            var y1 = input.Select(p => getter(p).y).ToArray();
            Interpolate(x1, y1, points, out var x2, out var y2);

            for (int i = 0; i < points; ++i)
            {
                var val = new T();
                setter(val, new Vector2(x2[i], y2[i]));
                output.Add(val);
            }

            return output;
        }

        private float[] FitAndEval(float[] x, float[] y, float[] xs, float startSlope = float.NaN,
            float endSlope = float.NaN)
        {
            Fit(x, y, startSlope, endSlope);
            return Eval(xs);
        }

        /// <summary>
        /// A NaN slope picks the natural end condition (zero second derivative at that end); a
        /// finite slope pins the first derivative there. Interpolate passes no slopes, so it always
        /// gets natural ends.
        /// </summary>
        private void Fit(float[] x, float[] y, float startSlope = float.NaN,
            float endSlope = float.NaN)
        {
            if (float.IsInfinity(startSlope) || float.IsInfinity(endSlope))
            {
                throw new Exception("startSlope and endSlope cannot be infinity.");
            }

            _XOrig = x;
            _YOrig = y;

            var n = x.Length;
            var r = new float[n];

            // Create the tridiagonal matrix
            var m = new TriDiagonalMatrix(n);
            float dxl, dxr, dyl, dyr;

            // First row is different
            if (float.IsNaN(startSlope))
            {
                dxr = x[1] - x[0];
                m.C[0] = 1.0f / dxr;
                m.B[0] = 2.0f * m.C[0];
                r[0] = 3 * (y[1] - y[0]) / (dxr * dxr);
            }
            else
            {
                // C[0] stays zero, so this row reads k[0] = startSlope.
                m.B[0] = 1;
                r[0] = startSlope;
            }

            // Body rows
            for (int i = 1; i < n - 1; i++)
            {
                dxl = x[i] - x[i - 1];
                dxr = x[i + 1] - x[i];

                // Interior rows equate the second derivatives of the two neighbouring segments at
                // knot i, giving A k[i-1] + B k[i] + C k[i+1] = r[i].
                m.A[i] = 1.0f / dxl;
                m.C[i] = 1.0f / dxr;
                m.B[i] = 2.0f * (m.A[i] + m.C[i]);

                dyl = y[i] - y[i - 1];
                dyr = y[i + 1] - y[i];
                r[i] = 3 * (dyl / (dxl * dxl) + dyr / (dxr * dxr));
            }

            // Last row also different
            if (float.IsNaN(endSlope))
            {
                dxl = x[n - 1] - x[n - 2];
                dyl = y[n - 1] - y[n - 2];
                m.A[n - 1] = 1.0f / dxl;
                m.B[n - 1] = 2.0f * m.A[n - 1];
                r[n - 1] = 3 * (dyl / (dxl * dxl));
            }
            else
            {
                m.B[n - 1] = 1;
                r[n - 1] = endSlope;
            }

            // k is the solution to the matrix
            var k = m.Solve(r);

            // a and b are each spline's coefficients
            _A = new float[n - 1];
            _B = new float[n - 1];

            // Turns the solved knot slopes k into the two bulge coefficients of each segment.
            for (int i = 1; i < n; i++)
            {
                dxr = x[i] - x[i - 1];
                dyr = y[i] - y[i - 1];
                _A[i - 1] = k[i - 1] * dxr - dyr;
                _B[i - 1] = -k[i] * dxr + dyr;
            }
        }

        private float[] Eval(float[] x)
        {
            int n = x.Length;
            var y = new float[n];
            // Rewinding the search lets one fitted spline be evaluated more than once.
            _LastIndex = 0;

            for (int i = 0; i < n; i++)
            {
                int klo = GetNextXIndex(x[i]);

                // Eval cubic spline
                y[i] = EvalSpline(x[i], klo);
            }

            return y;
        }

        private int GetNextXIndex(float x)
        {
            // A value below the current interval throws, so the x values must be non-decreasing
            // within one Eval call.
            if (x < _XOrig[_LastIndex])
            {
                throw new ArgumentException("The X values to evaluate must be sorted.");
            }

            // Stops at Length-2, so a parameter past the last knot, for example from rounding in
            // eval, extrapolates with the last segment.
            while (_LastIndex < _XOrig.Length - 2 && x > _XOrig[_LastIndex + 1])
            {
                _LastIndex++;
            }

            return _LastIndex;
        }

        private float EvalSpline(float x, int j)
        {
            float dx = _XOrig[j + 1] - _XOrig[j];
            float t = (x - _XOrig[j]) / dx;
            // Linear blend of the end values plus a cubic bump that vanishes at t = 0 and t = 1.
            // At t = 0.5 the result is the mean of the two values plus 0.125 times (A + B).
            return (1 - t) * _YOrig[j] + t * _YOrig[j + 1] + t * (1 - t) * (_A[j] * (1 - t) + _B[j] * t);
        }

        /// <summary>
        /// Represents a tridiagonal matrix optimized for this algorithm.
        /// </summary>
        private class TriDiagonalMatrix
        {
            public readonly float[] A;
            public readonly float[] B;
            public readonly float[] C;

            public TriDiagonalMatrix(int n)
            {
                A = new float[n];
                B = new float[n];
                C = new float[n];
            }

            /// <summary>
            /// Thomas algorithm. The forward sweep eliminates the lower diagonal into cPrime and
            /// dPrime, then back substitution fills x from the last row up. The first row has no
            /// lower entry, so A[0] is never read.
            /// </summary>
            public float[] Solve(float[] d)
            {
                int n = A.Length;
                if (d.Length != n)
                {
                    throw new ArgumentException("The input d is not the same size as this matrix.");
                }

                var cPrime = new float[n];
                cPrime[0] = C[0] / B[0];
                for (int i = 1; i < n; i++)
                {
                    cPrime[i] = C[i] / (B[i] - cPrime[i - 1] * A[i]);
                }

                var dPrime = new float[n];
                dPrime[0] = d[0] / B[0];
                for (int i = 1; i < n; i++)
                {
                    dPrime[i] = (d[i] - dPrime[i - 1] * A[i]) / (B[i] - cPrime[i - 1] * A[i]);
                }

                var x = new float[n];
                x[n - 1] = dPrime[n - 1];
                for (int i = n - 2; i >= 0; i--)
                {
                    x[i] = dPrime[i] - cPrime[i] * x[i + 1];
                }

                return x;
            }
        }
    }
}
