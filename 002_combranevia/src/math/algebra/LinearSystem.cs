/*
 * Solves n linear equations by Gaussian elimination with partial pivoting, then back substitution.
 * matrix is the augmented n by n+1 matrix with the right-hand side in its last column, and it is
 * overwritten in place.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace com.branevia.math.algebra
{
    public class LinearSystem
    {
        public static float[] LinearSolve(float[,] matrix, int degree)
        {
            int pivot;
            float factor;
            for (int i = 0; i < degree; i++)
            {
                // Swapping in the row with the largest entry in the column keeps the divisors as
                // large as possible.
                pivot = i;
                for (int j = i + 1; j < degree; j++)
                {
                    if (Mathf.Abs(matrix[j, i]) > Mathf.Abs(matrix[pivot, i]))
                    {
                        pivot = j;
                    }
                }

                if (pivot != i)
                {
                    for (int k = 0; k <= degree; k++)
                    {
                        factor = matrix[i, k];
                        matrix[i, k] = matrix[pivot, k];
                        matrix[pivot, k] = factor;
                    }
                }

                // A pivot below 1E-05 in magnitude even after swapping means a singular or
                // near-singular system, reported as null.
                if (Mathf.Abs(matrix[i, i]) < 1E-05f)
                {
                    return null;
                }

                for (int row = i + 1; row < degree; row++)
                {
                    factor = -matrix[row, i] / matrix[i, i];

                    for (int col = i; col < degree + 1; col++)
                    {
                        matrix[row, col] += factor * matrix[i, col];
                    }
                }
            }

            float[] result = new float[degree];

            // For rows [2,1 | 5] and [0,3 | 6]: x1 = 6/3 = 2, then x0 = (5 - 2*1)/2 = 1.5.
            for (int n = degree - 1; n >= 0; n--)
            {
                result[n] = matrix[n, degree];
                for (int k = degree - 1; k > n; k--)
                {
                    result[n] -= result[k] * matrix[n, k];
                }

                result[n] /= matrix[n, n];
            }
            return result;
        }
    }
}
