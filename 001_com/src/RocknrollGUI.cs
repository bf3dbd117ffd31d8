using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <title>Rocknroll GUI</title>
/// <description>Clase que carga las texturas en la escena costumización del auto.</description>
/// </summary>
public class RocknrollGUI : MonoBehaviour
{
    /// <summary>Array donde se guardaran las texturas</summary>
    private static Dictionary<string, Texture2D> _assetTable;
    /// <summary>Texturas que se mostraran cuando no exista otra textura</summary>
    public static Texture2D _errorTexture;

    /// <summary>Lista de todos los assets</summary>
    public Texture2D[] assetList;

    /// <summary>Colección de luces delante del mesh del carro</summary>
    public Light[] lightsCar;
    /// <summary>Variable estática que almacena las luces del carro</summary>
    public static Light[] LightsCar;

    /// <summary>Camara que apunta al carro</summary>
    public Camera camCar;
    /// <summary>Camara estática que apunta al carro</summary>
    public static Camera CamCar;

    /// <summary>Camara principal donde se pararan los carros</summary>
    public Camera mainCamera;
    /// <summary>Camara principal estática</summary>
    public static Camera MainCamera;

    /// <summary>
    /// Audio colocado en todo momento en la selección de pista
    /// </summary>
    public AudioClip[] assetsAudio;
    public static Dictionary<string, AudioClip> AssetsAudio;

    
    
    
    /// <summary>
    /// Metodo awake
    /// </summary>
	private void Awake()
    {
        // With no texture list, Awake stops here and leaves the lights, audio, error texture and
        // cameras unset.
        if (assetList == null)
            return;

        int count = assetList.Length;
        _assetTable = new Dictionary<string, Texture2D>(count);

        // Create dictionary data contains textureAssets.
        for (int i = 0; i < count; ++i)
        {
            // Null slots are skipped. For a repeated name, the first texture in the list wins and
            // later ones are ignored.
            if (assetList[i] != null && !_assetTable.ContainsKey(assetList[i].name))
            {
                _assetTable.Add(assetList[i].name, assetList[i]);
            }
        }

        // If there are no lights, setup stops after the textures, so the audio table, the red
        // fallback and both cameras stay unset.
        if (lightsCar == null)
            return;
        LightsCar = lightsCar;
        AssetsAudio = new Dictionary<string, AudioClip>(assetsAudio.Length);
        for (int i = 0; i < assetsAudio.Length; i++)
        {
            // For a repeated clip name, the indexer keeps the last clip in the list, unlike the
            // texture table, which keeps the first.
            if (assetsAudio[i] != null)
                AssetsAudio[assetsAudio[i].name] = assetsAudio[i];
        } 
        
        // Error Texture creation.
        _errorTexture = new Texture2D(100, 100, TextureFormat.RGB24, false);
        // This fills a 100 by 100 texture with red, 10,000 pixels in all.
        for (int w = 0; w < 100; w++)
        {
            for (int h = 0; h < 100; h++)
            {
                _errorTexture.SetPixel(w, h, Color.red);
            }
        }
        // Apply uploads the SetPixel changes, and without it the red pixels would not be shown.
        _errorTexture.Apply();

        CamCar = camCar;
        MainCamera = mainCamera;
	}
	
	// Update is called once per frame
	private void Update () {
	}

    /// <summary>
    /// Método estático que retorna la textura con el nombre igual a p_name.
    /// </summary>
    /// <param name="p_name">dirección de la imagen de la textura.</param>
    public static Texture2D LoadTexture(string p_name)
    {
        // Unknown names get the red texture. It is null if Awake stopped before creating it, and
        // before any Awake has run, the table itself is unset.
        if (!_assetTable.ContainsKey(p_name))
            return _errorTexture;

        return _assetTable[p_name];
    }
}
