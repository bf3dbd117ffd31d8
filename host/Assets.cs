// The start: the game's art, fonts and sounds as blank placeholders, named and sized by the data
// file assets.txt ("texture NAME WIDTH HEIGHT", "movie NAME WIDTH HEIGHT", "font NAME SIZE",
// "clip NAME SECONDS"). A name may hold spaces: the numbers are the last words of the line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Assets
    {
        public static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public static readonly Dictionary<string, MovieTexture> movies = new Dictionary<string, MovieTexture>();
        public static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();
        public static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static void Load(string file)
        {
            if (textures.Count > 0) return;
            foreach (string raw in File.ReadAllLines(file))
            {
                string[] w = raw.Trim().Split(' ');
                if (w.Length < 3 || w[0].StartsWith("#")) continue;
                int numbers = w[0] == "texture" || w[0] == "movie" ? 2 : 1;
                string name = string.Join(" ", w, 1, w.Length - 1 - numbers);
                float a = float.Parse(w[w.Length - numbers], CultureInfo.InvariantCulture);
                int b = numbers == 2 ? int.Parse(w[w.Length - 1]) : 0;
                switch (w[0])
                {
                    case "texture": textures[name] = new Texture2D((int)a, b) { name = name }; break;
                    case "movie": movies[name] = new MovieTexture { name = name, width = (int)a, height = b }; break;
                    case "font": fonts[name] = new Font { name = name, size = (int)a }; break;
                    case "clip": clips[name] = new AudioClip { name = name, length = a }; break;
                }
            }
        }

        public static Texture2D Texture(string name) { return textures[name]; }
        public static Font FontOf(string name) { return fonts[name]; }
        public static AudioClip Clip(string name) { return clips[name]; }
        public static MovieTexture Movie(string name) { return movies[name]; }
    }
}
