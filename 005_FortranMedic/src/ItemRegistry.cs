/*
 * Keeps one process-wide list of name/index records; Register adds a record only if no stored
 * record has the same name ignoring case, FindByName searches by that rule, and GetNames copies
 * the names in insertion order.
 */
using System;
using System.Collections;

public class ItemRecord {
    private string name;
    private int value;

    public string GetName() {
        return name;
    }
    private void SetName(string name) {
        this.name = name;
    }
    public int GetIndex() {
        return value;
    }
    private void SetIndex(int value) {
        this.value = value;
    }
    /// <summary>
    /// The default record has a null name and index -1, so FindByName can never find it.
    /// </summary>
    public ItemRecord() {
        this.SetName(null);
        this.SetIndex(-1);
    }
    public ItemRecord(string name, int value) {
        this.SetName(name);
        this.SetIndex(value);
    }
}

public static class ItemRegistry {
    static ArrayList systems;

    static ItemRegistry() {
        systems = new ArrayList(50);
    }

    public static void Clear() {
        if (systems != null) {
            systems.Clear();
        }
    }

    public static ItemRecord FindByName(string name) {
        if (String.IsNullOrEmpty(name)) {
            return null;
        }

        foreach (ItemRecord current in systems) {
            // Case is ignored, so "Foo" matches a record named "FOO", and the earliest registered
            // match wins.
            if (String.Compare(name, current.GetName(), true) == 0) {
                return current;
            }
        }
        ItemRecord result = null;
        return result;
    }
    /// <summary>
    /// Any exception, such as from a null record, gives false; names that are null or empty always
    /// pass the duplicate check.
    /// </summary>
    public static bool Register(ItemRecord si) {
        bool ret = false;

        try {
            if (systems == null) {
                systems = new ArrayList();
            }
            if (FindByName(si.GetName()) != null)
                return false;

            if (systems.Add(si) >= 0)
                ret = true;
        } catch {
        }

        return ret;
    }
    public static ArrayList GetNames() {
        ArrayList list = new ArrayList();
        if (systems == null) {
            return list;
        }
        foreach (ItemRecord current in systems) {
            list.Add(current.GetName());
        }
        return list;
    }
}
