// Stand-in for the game's host part, not the game. Start is a fresh game on a mod folder: its assemblies and
// Mods, core and mod defs, then its [StaticConstructorOnStartup] classes.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Verse;

public static class Host
{
    public static string ConfigFolder = "Config";
    public static int TicksGame;
    internal static event Action Resetting;

    public static List<Mod> Start(string modFolder)
    {
        Resetting?.Invoke();
        TicksGame = 0;
        List<Type> types = Directory.GetFiles(Path.Combine(modFolder, "Assemblies"), "*.dll")
            .Select(file => (file, AssemblyName.GetAssemblyName(file).Name))
            .Select(dll => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == dll.Name) ?? Assembly.LoadFrom(dll.file))
            .SelectMany(a => a.GetTypes()).ToList();
        List<Mod> mods = types.Where(t => t.IsSubclassOf(typeof(Mod))).Select(t => (Mod)Activator.CreateInstance(t, new ModContentPack())).ToList();
        // Def files load here as written, with no ParentName inheritance, Abstract defs or XML
        // patch operations, all of which the game applies.
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Defs")).Concat(Directory.GetFiles(Path.Combine(modFolder, "Defs"), "*.xml", SearchOption.AllDirectories)))
            foreach (XElement element in XElement.Load(file).Elements())
                if (FindType(element.Name.LocalName) is Type type && type.IsSubclassOf(typeof(Def)))
                    typeof(DefDatabase<>).MakeGenericType(type).GetMethod("Add").Invoke(null, new[] { Read(element, type) });
        foreach (Type type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            type.TypeInitializer?.Invoke(null, null);
        return mods;
    }

    // Child elements set the fields they name, li elements are list items, a Class attribute names a class;
    // what the stand-in does not model is skipped.
    private static object Read(XElement element, Type type)
    {
        if (element.Attribute("Class") is XAttribute cls)
            type = FindType(cls.Value);
        if (type == null || type == typeof(string))
            return type == null ? null : element.Value;
        if (type == typeof(Type))
            return FindType(element.Value);
        if (type.IsPrimitive)
            return Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture);
        object value = Activator.CreateInstance(type);
        foreach (XElement child in element.Elements())
        {
            if (value is IList list)
            {
                if (Read(child, type.GetGenericArguments()[0]) is object item)
                    list.Add(item);
            }
            else if (type.GetField(child.Name.LocalName) is FieldInfo field)
                field.SetValue(value, Read(child, field.FieldType) ?? field.GetValue(value));
        }
        return value;
    }

    private static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies()
        .Select(a => a.GetType(name) ?? a.GetType("Verse." + name) ?? a.GetType("RimWorld." + name)).FirstOrDefault(t => t != null);

    public static void Tick(Map map, int ticks)
    {
        // Here every comp of every thing ticks on each tick, while the game ticks a thing on each
        // tick only when its def's tickerType is Normal.
        for (int i = 0; i < ticks; i++, TicksGame++)
            map.things.ForEach(t => t.AllComps.ForEach(c => c.CompTick()));
    }
}
