using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Debug overlay drawn with IMGUI; it reads its flags and window callbacks from the DebugMgr on the
/// same object, which Start fetches.
/// </summary>
public class DebugMgr_internalGui : MonoBehaviour
{
    private DebugMgr deb;

    private Material lineMat;
    /// <summary>
    /// Holds one delta time per frame, oldest first, capped at deb.FrametimeSamplesCount entries.
    /// </summary>
    private LinkedList<float> frametimes = new LinkedList<float>();
    private Vector2 fpGraphPos = new Vector2(10, 10);
    private Vector2 fpGraphSize = new Vector2(300, 50);
    private int fpFpsWarningThreshold = 60;

    void Start()
    {
        deb = GetComponent<DebugMgr>();
    }

    void OnGUI()
    {
        float windowWidth = 150.0f;
        // Window ids 1 to 4 must stay distinct, or IMGUI will mix the windows up. A height of 0
        // lets GUILayout size the window to fit its contents.
        GUILayout.Window(1, new Rect(Screen.width - windowWidth, 0, windowWidth, 0), deb.InterfaceWindowFunc, "Debug manager");
        if (deb.showAudioDebug)
        {
            GUILayout.Window(2, new Rect(0, 0, 300, Screen.height), deb.AudioDebugWindowFunc, "Audio debugger");
        }
        if (deb.showJoystickDebug)
        {
            // The gamepad and save history windows fill the gap between the 300 px audio column
            // and the 150 px manager window on the right.
            GUILayout.Window(3, new Rect(300, 0, Screen.width - 300 - windowWidth, 100), deb.JoystickDebugWindowFunc, "Gamepad debugger");
        }
        if (deb.showSaveHistoryDebug)
        {
            GUILayout.Window(4, new Rect(300, Screen.height - 100, Screen.width - 300 - windowWidth, 100), deb.SaveHistoryWindowFunc, "Save history");
        }
        DrawFrametimeGraph();
    }

    /// <summary>
    /// Returns the lowest value in the frametimes array.
    /// </summary>
    private float MinFrametime
    {
        get
        {
            if (frametimes.Count == 0)
            {
                // An empty list gives a min of 0 and a max of 1, so the graph range is never 0
                // before any samples exist.
                return 0;
            }

            float minVal = frametimes.First.Value;

            for (LinkedListNode<float> curNode = frametimes.First.Next; curNode != null; curNode = curNode.Next)
            {
                if (curNode.Value < minVal)
                {
                    minVal = curNode.Value;
                }
            }

            return minVal;
        }
    }

    /// <summary>
    /// Returns the highest value in the frametimes array.
    /// </summary>
    private float MaxFrametime
    {
        get
        {
            if (frametimes.Count == 0)
            {
                return 1;
            }

            float maxVal = frametimes.First.Value;

            for (LinkedListNode<float> curNode = frametimes.First.Next; curNode != null; curNode = curNode.Next)
            {
                if (curNode.Value > maxVal)
                {
                    maxVal = curNode.Value;
                }
            }

            return maxVal;
        }
    }

    /// <summary>
    /// Returns the average of all values in the frametimes array.
    /// </summary> 
    private float AverageFrametime
    {
        get
        {
            int frameNum = 0;
            float average = 0;

            for (LinkedListNode<float> curNode = frametimes.First; curNode != null; curNode = curNode.Next)
            {
                average += curNode.Value;
                ++frameNum;
            }

            // With no samples this is 0 / 0, which gives NaN in float and does not throw.
            return average / frameNum;
        }

    }

    /// <summary>
    /// Clears the frame times list. 
    /// </summary>
    public void ResetFrametimeGraph()
    {
        frametimes.Clear();
    }

    void OnDisable()
    {
        ResetFrametimeGraph();
    }

    void OnDestroy()
    {
        // The HideAndDontSave line material outlives the scene unless destroyed here.
        if (lineMat) Destroy(lineMat);
    }

    // Update is called once per frame
    void Update()
    {
        // Add the last frame's time to the list.
        frametimes.AddLast(Time.deltaTime);

        // Remove the oldest entry from the list.
        if (frametimes.Count > deb.FrametimeSamplesCount)
        {
            // Removes only one entry per frame, so a lowered sample count shrinks the list by one
            // entry each frame.
            frametimes.RemoveFirst();
        }

        // Toggle fps meter fullscreen
        if (Input.GetKeyDown(KeyCode.N))
        {
            // Only the legacy Input class is read here, not Rewired.
            deb.FrametimeFullscreen = !deb.FrametimeFullscreen;
        }
    }

    /// <summary>
    /// Draws a framerate graph.
    /// </summary> 
    private void DrawFrametimeGraph()
    {
        // Show some GUI text
        if (deb.DrawFrametimes)
        {
            // Stats go just under the graph. IMGUI measures y from the top while the graph's GL
            // space measures from the bottom, hence the flip.
            Vector2 guiPos = fpGraphPos + new Vector2(0f, fpGraphSize.y);
            // X pos stays the same, Y pos becomes inverted...
            guiPos.y = Screen.height - guiPos.y - 20;

            // Print stats at the bottom when fullscreen
            if (deb.FrametimeFullscreen)
            {
                guiPos = new Vector2(0, 20);
            }

            float minFrametime = MinFrametime;
            float maxFrametime = MaxFrametime;

            GUI.Label(new Rect(guiPos.x, guiPos.y, 300, 20), "MIN: " + minFrametime * 1000.0f);
            GUI.Label(new Rect(guiPos.x + 100, guiPos.y, 300, 20), "AVG: " + AverageFrametime * 1000.0f);
            GUI.Label(new Rect(guiPos.x + 200, guiPos.y, 300, 20), "MAX: " + maxFrametime * 1000.0f);
        }

        // Draw lines
        if (deb.DrawFrametimes && Event.current.type == EventType.Repaint)
        {

            LinkedListNode<float> curNode;
            int i = 1;

            // Only recreate the line material when it's needed
            if (!lineMat)
            {
                // HideAndDontSave keeps the material out of the scene and stops it being unloaded.
                // It is created once and reused.
                lineMat = new Material(Shader.Find("Hidden/Internal-Colored"));
                lineMat.hideFlags = HideFlags.HideAndDontSave;
                // Turn alpha blending on
                lineMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                lineMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);

                // Use no backface culling
                lineMat.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
                // Disable writing to the depth buffer
                lineMat.SetInt("_ZWrite", 0);
            }

            // Draw lines
            GL.PushMatrix();
            lineMat.SetPass(0);

            // LoadOrtho maps the screen to 0..1, so every pixel value below is divided by
            // Screen.width or Screen.height.
            GL.LoadOrtho();
            GL.Begin(GL.LINES);

            // Get the min, max and avg frametime values to draw the graph correctly
            float min = MinFrametime;
            // Equal samples give 0; the range is then 1, as for an empty list, so the divisions by
            // diff below stay finite.
            float diff = MaxFrametime - min;
            if (diff == 0) diff = 1;
            // This works out to (min + max) / 2. It is not the sample average.
            float avg = (min + diff) / 2.0f;

            // A frame is red when it takes longer than this. At 60 fps that is 1/60 ≈ 16.7 ms.
            float targetFrametime = 1 / (float)fpFpsWarningThreshold;


            // Define the area to draw the frametimes in
            Vector2 basePos = fpGraphPos;
            Vector2 graphSize = fpGraphSize;

            // Draw fullscreen if it's on...
            if (deb.FrametimeFullscreen)
            {
                basePos = Vector2.zero;
                graphSize = new Vector2(Screen.width, Screen.height);
            }

            // Check the linked list is populated
            if (frametimes.Count > 0)
            {
                // Each node draws a segment from the previous sample to itself, so n samples give
                // n - 1 segments.
                for (curNode = frametimes.First.Next; curNode != null; curNode = curNode.Next)
                {
                    // Normalises to 0..1 within the current min..max. For example, min 10 ms, max
                    // 30 ms and a value of 20 ms give 0.5 of the graph height.
                    float prevVal = (curNode.Previous.Value - min) / diff;
                    float curVal = (curNode.Value - min) / diff;

                    // Draw the triangle line
                    GL.Color(curNode.Previous.Value > targetFrametime ? Color.red : Color.green);

                    // x steps by 1/FrametimeSamplesCount of the graph width per sample, so a list
                    // that is not yet full only covers part of the width.
                    GL.Vertex3(basePos.x / Screen.width + (float)(i - 1) / deb.FrametimeSamplesCount * (graphSize.x / Screen.width), basePos.y / Screen.height + prevVal * (graphSize.y / Screen.height), 0);

                    GL.Color(curNode.Value > targetFrametime ? Color.red : Color.green);
                    GL.Vertex3(basePos.x / Screen.width + (float)i / deb.FrametimeSamplesCount * (graphSize.x / Screen.width), basePos.y / Screen.height + curVal * (graphSize.y / Screen.height), 0);

                    // Iterate 
                    ++i;
                }
            }

            // Draw a box around the triangle area, white, ignoring alpha
            GL.Color(new Color(1, 1, 1, 1));
            // GL.LINES takes vertices in pairs: these four pairs are the bottom, left, top and
            // right edges.
            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height + graphSize.y / Screen.height, 0);

            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height + graphSize.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height + graphSize.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height + graphSize.y / Screen.height, 0);

            // Draw target frametime line
            GL.Color(Color.red);
            // Capped at 1, so the line stays inside the box when every sample is faster than the
            // target. It is not capped below 0.
            float targetV = (Mathf.Min(1, (targetFrametime - min) / diff) * graphSize.y) / Screen.height;
            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height + targetV, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height + targetV, 0);

            GL.Color(Color.green);
            // The green line sits at half the red line's height.
            targetV /= 2f;
            GL.Vertex3(basePos.x / Screen.width, basePos.y / Screen.height + targetV, 0);
            GL.Vertex3(basePos.x / Screen.width + graphSize.x / Screen.width, basePos.y / Screen.height + targetV, 0);

            // Finish the drawable rendering
            GL.End();
            GL.PopMatrix();
        }
    }
}
