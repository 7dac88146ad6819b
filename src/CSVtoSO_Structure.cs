/*
 * Subclass of CSVToSOUtility with no fields or methods of its own.
 */
using UnityEngine;

public class CSVtoSO_Structure : CSVToSOUtility {

}
