using System;
using System.Collections.Generic;

namespace LayerManager
{
    public interface ILayer
    {
        // functions for obtaining the descriptor objects
        string GetName();
        IEnumerable<string> GetStates();
        string GetState();

        // functions for changing state
        void SetName(string name);
        void SetState(string state);
        void AddState(string state);
        void RemoveState(string state);
        void RenameState(string old_name, string new_name);

        // functions for changing layer components
        event EventHandler<ComponentEventArgs> ComponentAdded;
        event EventHandler<ComponentEventArgs> ComponentRemoved;

        // get all the components in the layer
        IEnumerable<ILayerComponent> GetComponents();

        // detect content changes
        event EventHandler<EventArgs> Changed;
    }

    public interface ILayerCollection
    {
        // name of the layer collection
        string GetName();

        // provide access to the collection of layers
        void CreateLayer(string name);
        IEnumerable<ILayer> GetLayers();
        int IndexOf(ILayer layer);
        int IndexOf(string layer_name);
        int GetLayerCount();

        // detect collection changes
        event EventHandler<LayerEventArgs> LayerAdded;
        event EventHandler<LayerEventArgs> LayerRemoved;
        event EventHandler<EventArgs> CollectionChanged;

        // operations on multiple layers
        void MoveLayersUp(IEnumerable<string> layers);
        void MoveLayersDown(IEnumerable<string> layers);
        void DeleteLayers(IEnumerable<string> layers);
        void HighlightComponents(IEnumerable<string> layers);
        void SelectComponents(IEnumerable<string> layers);
        void ListComponents(IEnumerable<string> layers);
        void DeleteComponents(IEnumerable<string> layers);
        void ViewLayerProperties(IEnumerable<string> layers);
        void MergeLayers(IEnumerable<string> layers, string new_name);
    }

    public interface ILayerComponent
    {
        int GetId();
        int GetState(string state);
        void SetState(string state, int val);
        void Highlight(bool highlight);
        bool IsSelected();
        void Navigate();
    }
}
