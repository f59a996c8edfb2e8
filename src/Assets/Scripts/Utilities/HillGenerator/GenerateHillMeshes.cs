/*
 * Holds only inspector-editable settings with default values: two Transform references, width and
 * length sizes, three integer settings, curvature and rise limits, and a flag. No behavior is
 * defined here.
 */
using UnityEngine;

public class GenerateHillMeshes : MonoBehaviour
{
  public Transform HillPart_object;
  public Transform CheckpointArea_object;

  public float DefaultWidth = 4f;
  public float MaxLenght = 100f;
  public int CurvePer = 50;
  public int RisePer = 50;
  public int WidthPer = 50;


  public float MedCurvature = 10f;
  public float MaxCurvature = 40f;
  public float MaxCurvatureSlope = 10f;
  public float MaxRise = 40f;
  public bool GenerateRandomMap = true;
}
