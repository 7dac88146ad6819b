using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu(menuName = "ID Database")]
public class IdDatabaseSO : SerializedScriptableObject
{
    // serve per poter popolare il dictionary a runtime e non a tempo di build
    // per avere sempre aggiornato il dictionary
    public List<IdSO> List;

    /// <summary>
    /// Rebuilt from List on each call, and the first entry wins on a duplicate Id. A null Id or a
    /// null entry throws.
    /// </summary>
    public void MakeDictionary()
    {
        Dictionary = new Dictionary<string, IdSO>();
        foreach (IdSO card in List)
        {
            IdSO other;
            if (Dictionary.TryGetValue(card.Id, out other))
            {
                Dictionary[card.Id] = other;
            }
            else
            {
                Dictionary.Add(card.Id, card);
            }
        }
    }

    // simile alla list ma qui abbiamo solo id e non intero oggetto
    // viene compilato iterando tutti gli elementi della Lista
    public Dictionary<string, IdSO> Dictionary = new Dictionary<string, IdSO>();
}
