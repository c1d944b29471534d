/*
 * Top-down minimap camera that follows a target and rescales tagged markers and a path line with
 * zoom. currentZoom, held between 1 and 30, gives orthographic size currentZoom times ZoomFactor
 * (default 25: zoom 4 gives 100) and marker scale currentZoom times 3. Update refetches
 * MiniMapItem-tagged markers while the list is empty; ZoomIn and GetItemList use the camera cached
 * in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MiniMapCamera : MonoBehaviour {
    public Transform Target;
    Camera ThisCam;

    public GameObject[] MiniMapItems;
    public int ZoomFactor = 25;
    float ItemZoomFactor = 0.25f;
    public LineRenderer MiniMapPath;

    [Range(1, 30)]
    public float currentZoom;
    public int ZoomLevel;

    public void ZoomIn(bool ZoomIn) {
        float hold = currentZoom;
        if (ZoomIn) {
            currentZoom -= 1;

        } else {
            currentZoom += 1;
        }

        // A step leaving 1 to 30 is undone, so zooming out at 30 stays at 30.
        if (currentZoom < 1 || currentZoom > 30) {
            currentZoom = hold;
        }

        ThisCam.orthographicSize = (currentZoom) * ZoomFactor;

        ZoomItems();

    }

    private void ZoomItems() {

        // If only the first entry was destroyed, all rescaling, path width included, is skipped.
        if (MiniMapItems.Length == 0 || MiniMapItems[0] == null) {
            return;
        }

        float itemScale = 3;
        foreach (GameObject mark in MiniMapItems) {
            // A marker destroyed since the list was built is skipped.
            if (mark == null) {
                continue;
            }
            float newScale = (currentZoom) * itemScale;

            mark.transform.localScale = Vector3.one * newScale;
        }

        MiniMapPath.SetWidth(4 * (currentZoom), 4 * (currentZoom));
    }

    void Start() {
        ThisCam = GetComponent<Camera>();
    }

    public void GetItemList() {
        MiniMapItems = null;
        Debug.Log("Getting Item List");
        MiniMapItems = GameObject.FindGameObjectsWithTag("MiniMapItem");

        // The current zoom is applied to the freshly found markers, without a zoom step.
        ThisCam.orthographicSize = (currentZoom) * ZoomFactor;
        ZoomItems();
    }

    public IEnumerator RebuildItemList() {
        // Waits 0.75 seconds, then refetches markers without rescaling them.
        yield return new WaitForSeconds(0.75f);
        MiniMapItems = null;
        MiniMapItems = GameObject.FindGameObjectsWithTag("MiniMapItem");
    }

    // Update is called once per frame
    void Update() {
        if (Target == null) {
            return;
        }
        if (MiniMapItems.Length < 1) {
            GetItemList();
        }

        // Hovers at height 200 over the target, looking straight down and turning with its
        // heading.
        transform.position = new Vector3(Target.transform.position.x, 200, Target.transform.position.z);
        transform.eulerAngles = new Vector3(90, Target.transform.eulerAngles.y, 0);
    }
}
