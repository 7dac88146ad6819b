/*
 * Empty MonoBehaviour base class; the CSVtoSO components derive from it.
 */
using UnityEngine;

public class CSVToSOUtility : MonoBehaviour
{

}
