/*
 * A button that converts one persistent resource into another, costing value times factor of
 * resource A for one unit of resource B. Availability is rechecked on enable, after each
 * conversion and on each VALUE resource event, and the listener is held only while the object is
 * enabled.
 */
using System;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class ConvertResource : MonoBehaviour
{
    [Header("Convert resource A to resource B")]
    [Header("Using persistent resources")]
    [SerializeField] private Resource resourceA;
    [SerializeField] private Resource resourceB;
    [SerializeField] private int factor;
    [SerializeField] private int value;

    private void OnEnable()
    {
        CheckForResourceAvailable();
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResources);
    }

    private void OnResources(ResourceValueEvent resourceEvent)
    {
        if (resourceEvent.EventSubtype == ResourceValueEventType.VALUE)
        {
            CheckForResourceAvailable();
        }
    }

    private void CheckForResourceAvailable()
    {
        // The button is enabled while the value times factor units of resource A that Convert
        // spends are held.
        GetComponent<Button>().interactable = ResourceMarket.HaveResource(resourceA, value*factor);
    }

    public void Convert()
    {
        // With value 2 and factor 5, ten units of A go in and one unit of B comes out.
        ResourceMarket.Convert(resourceA, value*factor, resourceB, 1);
        CheckForResourceAvailable();
    }
    
    private void OnDisable()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResources);
    }
}
