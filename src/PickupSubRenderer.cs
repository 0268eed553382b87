/*
 * Pre-builds twenty scaled copies of one pickup prefab, so a pickup grows in by choosing a copy by
 * its age instead of rescaling every frame. The constructor instantiates the copies under a
 * container named after the type, hides their renderers, and keeps their meshes and the first
 * copy's material. Render draws the chosen copy with Graphics.DrawMesh at the given position. Text
 * pickups also keep each copy's child text mesh, scaled the same way, and SetText changes the
 * label on all of them.
 */
using UnityEngine;
using System.Collections.Generic;

class PickupSubRenderer
{
    private const float kFadeInTime = 0.25f;
    
    private const int kFadeInCount = 20;
    private const int kLastFadeIndex = kFadeInCount - 1;
    
    /// <summary>
    /// When true, Render draws the sprite but not its text.
    /// </summary>
    public bool mIsTextLocked = false;
    
    public SurfingPickupInfo.Type mType;
    private bool mIsText;
    private List<Mesh>mMeshs;
    private List<MeshFilter>mTextMeshFilters;
    private List<tk2dTextMesh> mTexts;
    private Material mMaterial;
    private Material mTextMaterial;
    
    public PickupSubRenderer(SurfingPickupInfo.Type inType, GameObject inPrefab, bool inIsText)
    {
        // Share of the frames spent growing toward the 1.25 peak before settling back.
        const float kPeakBreakPointPercent = 0.75f;
        
        string name = inType.ToString();
        
        GameObject go;
        GameObject container;
        
        MeshRenderer mr;
        
        tk2dSprite sprite;
        Vector3 scale;
        
        tk2dTextMesh tmesh;
        
        float t;
        
        mIsText = inIsText;
        mType = inType;
        
        mMeshs = new List<Mesh>();
        
        if(mIsText)
        {
            mTextMeshFilters = new List<MeshFilter>();
            mTexts = new List<tk2dTextMesh>();
        }
        
        container = new GameObject(name);
        
        for(int x = 0; x < kFadeInCount; ++x)
        {
            go = (GameObject)GameObject.Instantiate(inPrefab);
            go.transform.parent = container.transform;
            
            mr = go.GetComponent<MeshRenderer>();
            // Hidden so each copy is seen only through Render's DrawMesh calls.
            mr.enabled = false;
            
            sprite = go.GetComponent<tk2dSprite>();
            scale = sprite.scale;
            
            // Frames 0 to 19 map to t from 0 to 1.
            t = (float)x/(float)kLastFadeIndex;
            
            // Frames before t 0.75 grow from 0 toward 1.25, and the rest ease from 1.25 toward
            // 1.0; frame 15 has t of about 0.79, which puts it 0.16 of the way through the easing.
            if(t < kPeakBreakPointPercent)
            {
                scale *= Mathfx.Sinerp(0, 1.25f, t/kPeakBreakPointPercent);
            }
            else
            {
                scale *= Mathfx.Hermite(1.25f, 1.0f, (t - kPeakBreakPointPercent)/(1.0f - kPeakBreakPointPercent));
            }            
            
            sprite.scale = scale;
            
            // Only the first copy's material is kept, and every frame is drawn with it.
            if(mMaterial == null)
            {
                mMaterial = mr.material;
            }
            
            mMeshs.Add(go.GetComponent<MeshFilter>().mesh);
            
            if(mIsText)
            {
                // The text mesh sits on the prefab's first child.
                go = go.transform.GetChild(0).gameObject;
                
                mr = go.GetComponent<MeshRenderer>();
                mr.enabled = false;
                
                tmesh = go.GetComponent<tk2dTextMesh>();
                scale = tmesh.scale;
                
                t = (float)x/(float)kLastFadeIndex;
                
                if(t < kPeakBreakPointPercent)
                {
                    scale *= Mathfx.Sinerp(0, 1.25f, t/kPeakBreakPointPercent);
                }
                else
                {
                    scale *= Mathfx.Hermite(1.25f, 1.0f, (t - kPeakBreakPointPercent)/(1.0f - kPeakBreakPointPercent));
                }
                
                tmesh.scale = scale;
                
                if(mTextMaterial == null)
                {
                    mTextMaterial = mr.material;
                }
                
                // Filters are kept so that Render reads whatever mesh a later SetText commit
                // leaves in them.
                mTextMeshFilters.Add(go.GetComponent<MeshFilter>());
                
                mTexts.Add(tmesh);
            }
        }
    }
    
    public SurfingPickupInfo.Type type
    {
        get {return mType;}
    }
    
    public void Render(Vector3 inPos, float inActiveTime)
    {
        // An active time of 0.1 gives 0.1/0.25*19 = 7.6, which truncates to frame 7; from 0.25
        // seconds on, the clamp holds frame 19.
        int index = (int)(inActiveTime/kFadeInTime * kLastFadeIndex);
        index = Mathf.Clamp(index, 0, kLastFadeIndex);
        
        Graphics.DrawMesh(mMeshs[index], inPos, Quaternion.identity, mMaterial, 0);
        
        if(mIsText && !mIsTextLocked)
        {
            Graphics.DrawMesh(mTextMeshFilters[index].sharedMesh, inPos, Quaternion.identity, mTextMaterial, 0);
        }
    }
    
    public void SetText(string inText)
    {
        // Only text sub-renderers have mTexts.
        if(!mIsText)
        {
            return;
        }
        
        for(int x = 0; x < mTexts.Count; ++x)
        {
            mTexts[x].text = inText;
            // Every copy gets the label, so all frames show the same text.
            mTexts[x].Commit();
        }
    }
}
