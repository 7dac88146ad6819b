/*
 * Component deriving from CSVToSOUtility with no members of its own.
 */
using UnityEngine;
using System.Collections.Generic; // for List<>
public class CSVtoSO_Dragon : CSVToSOUtility
{

}
