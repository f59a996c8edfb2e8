/*
 * Loads a sprite from Resources on the first request for a name and answers repeat requests from a
 * dictionary, even when the result is null because no sprite was found.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentCache
{
    private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

    public Sprite GetSprite(string name)
    {
        Sprite sprite;
        if (!_sprites.TryGetValue(name, out sprite))
        {
            sprite = Resources.Load<Sprite>(name);
            _sprites[name] = sprite;
        }
        return sprite;
    }
}
