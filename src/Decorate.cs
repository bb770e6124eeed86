using System;
using UnityEngine;

/// <summary>
/// Places decorations. A decoration takes its plot and the next ShopPlant.size - 1 plots of the
/// same group; it is previewed on the first until ConfirmDecorate.
/// </summary>
public class Decorate : MonoSingleton<Decorate>
{
    public Sprite[] decorates;
    GameObject patch;

    public void PlantDecorate(GameObject go)
    {
        ClearSprite();
        ShopPlant plant = MonoSingleton<ShopPlant>.instance;
        Transform group = go.transform.parent;
        int index = go.transform.GetSiblingIndex();
        if (index + plant.size > group.childCount)
        {
            return;
        }
        for (int i = 1; i < plant.size; i++)
        {
            if (group.GetChild(index + i).GetComponent<Pacth>().isPatch)
            {
                return;
            }
        }
        patch = go;
        go.GetComponent<Pacth>().ProcessPlantDecorate();
        Load(go, plant.nameObject);
    }

    public void ConfirmDecorate()
    {
        if (patch == null)
        {
            return;
        }
        ShopPlant plant = MonoSingleton<ShopPlant>.instance;
        if (MonoSingleton<GameManager>.instance.coin >= plant.price)
        {
            patch.GetComponent<Pacth>().namePath = plant.nameObject;
            patch.GetComponent<Pacth>().DecorateEnd();
            int index = patch.transform.GetSiblingIndex();
            for (int i = 1; i < plant.size; i++)
            {
                // The other plots of the footprint are taken but show nothing.
                Pacth taken = patch.transform.parent.GetChild(index + i).GetComponent<Pacth>();
                taken.isPatch = true;
                taken.sPatch = Pacth.StatePatch.Decorate;
                taken.sDecorate = Pacth.StateDecorate.IsNull;
            }
            patch = null;
        }
        else
        {
            MonoSingleton<AudioManager>.instance.HetVang();
            ClearSprite();
        }
    }

    /// <summary>
    /// Hides a preview that was not confirmed.
    /// </summary>
    public void ClearSprite()
    {
        if (patch != null)
        {
            patch.GetComponent<Pacth>().ChangedSpriteEnd(false);
        }
        patch = null;
    }

    public void Load(GameObject go, string name)
    {
        go.GetComponent<SpriteRenderer>().sprite = Array.Find(decorates, sprite => sprite.name == name);
    }
}
