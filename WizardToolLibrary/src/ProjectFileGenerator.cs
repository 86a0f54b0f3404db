/*
 * Turns a configuration of file descriptions into generated files, rendering templates with a
 * shared symbol table and optionally adding the results to a Visual Studio C++ project. A config
 * is read, its symbols are merged into the template generator, and each description becomes a
 * GenerateItemInfo with rendered source, target and parent names. Those infos are then written
 * straight to disk, or written and registered through the project interface with filters, build
 * exclusions and precompiled-header settings. Files flagged for opening are collected during
 * generation, so OpenProjectFilesInDefaultView only has work to do after a project-interface run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.VCProjectEngine;
using WizardToolLibrary.TemplateProcessing;

namespace WizardToolLibrary
{
  public class ProjectFileGenerator {
    /// <summary>
    /// Resolved paths for one file description; ParentFilePath is never assigned by the code shown.
    /// </summary>
    public class GenerateItemInfo {
      public string SourceFileName { get; set; }
      public string SourceFilePath { get; set; }

      public string TargetFileName { get; set; }
      public string TargetFilePath { get; set; }

      public string ParentFileName { get; set; }
      public string ParentFilePath { get; set; }

      public ProjectFileGeneratorConfig.FileDescription Description { get; set; }
    }

    private const string vsViewKind = "{00000000-0000-0000-0000-000000000000}";
    private TemplateGenerator _templateGenerator = null;
    /// <summary>
    /// Created lazily on the first target-file symbol; stays null when no description defines one.
    /// </summary>
    private Dictionary<string, string> symbolToTargetFilePathMapping = null;
    private string _projectDirectory = null;
    private Project _project = null;
    /// <summary>
    /// Cache of filters created by CreateFilter, keyed by the slash-joined filter path.
    /// </summary>
    private Dictionary<string, object> _projectFilters = null;
    /// <summary>
    /// Names of added items awaiting opening; like _projectFilters, it exists only when a project
    /// was supplied.
    /// </summary>
    private List<string> _filesToOpen = null;

    /// <summary>
    /// Accepts a null project, in which case only disk-based generation can be used.
    /// </summary>
    public ProjectFileGenerator(string projectDirectory, Project project) {
      Init(projectDirectory, project, null);
    }

    public ProjectFileGenerator(string projectDirectory, TemplateGenerator generator) {
      if (generator == null) {
        throw new ArgumentNullException("generator");
      }
      Init(projectDirectory, null, generator);
    }

    public ProjectFileGenerator(string projectDirectory, Project project, TemplateGenerator generator) {
      if (project == null) {
        throw new ArgumentNullException("project");
      }
      if (generator == null) {
        throw new ArgumentNullException("generator");
      }
      Init(projectDirectory, project, generator);
    }

    /// <summary>
    /// Reads the config and resolves its infos without writing anything, so callers can inspect or
    /// change them before passing them to GenerateFiles(config, infos).
    /// </summary>
    public void AddSymbols(string configFileName, out ProjectFileGeneratorConfig config, out GenerateItemInfo[] infos) {
      config = new ProjectFileGeneratorConfig(configFileName);
      if (config.Symbols != null) {
        AddSymbols(config.Symbols);
      }

      var configDirectory = Path.GetDirectoryName(configFileName);
      infos = GetItemInfos(configDirectory, config);
    }

    /// <summary>
    /// Symbols that already exist keep their current value, so the first definition of a name wins
    /// over later configs.
    /// </summary>
    public void AddSymbols(Dictionary<string, string> symbols) {
      if (symbols == null) {
        throw new ArgumentNullException("symbols");
      }

      foreach (var symbol in symbols.Keys) {
        if (!_templateGenerator.FindSymbol(symbol)) {
          _templateGenerator.AddSymbol(symbol, symbols[symbol]);
        }
      }
    }

    public void GenerateFiles(string configFileName) {
      var configDirectory = Path.GetDirectoryName(configFileName);
      GenerateFiles(configDirectory, new ProjectFileGeneratorConfig(configFileName));
    }

    public void GenerateFiles(string configDirectory, ProjectFileGeneratorConfig config) {
      if (config.Symbols != null) {
        AddSymbols(config.Symbols);
      }

      var infos = GetItemInfos(configDirectory, config);
      // Symbols are added before infos are built because target and parent names are rendered
      // through the same generator.
      GenerateFiles(config, infos);
    }

    public void GenerateFiles(ProjectFileGeneratorConfig config, GenerateItemInfo[] infos) {
      if (infos == null) {
        return;
      }

      // The project check runs only when the config asks for the project interface; plain disk
      // generation works without one.
      if (config.UseProjectInterface) {
        if (_project == null) {
          throw new InvalidOperationException("Cannot use the VS project interface because it is not set.");
        }
        GenerateFilesUsingProjectInterface(infos);
      }
      else {
        GenerateFiles(infos);
      }
    }

    public string GetPathOfTargetFile(string symbol) {
      if (symbolToTargetFilePathMapping != null && symbolToTargetFilePathMapping.ContainsKey(symbol)) {
        return symbolToTargetFilePathMapping[symbol];
      }
      return null;
    }

    public void OpenProjectFilesInDefaultView() {
      if (_project == null) {
        return;
      }
      OpenProjectFilesInDefaultViewInternal(_project.ProjectItems);
    }

    /// <summary>
    /// Dictionary.Add throws if the same symbol is registered twice, so two descriptions cannot
    /// share a target-file symbol.
    /// </summary>
    private void AddTargetFilePath(string symbol, string path) {
      if (symbolToTargetFilePathMapping == null) {
        symbolToTargetFilePathMapping = new Dictionary<string, string>();
      }
      symbolToTargetFilePathMapping.Add(symbol, path);
    }

    private void Init(string projectDirectory, Project project, TemplateGenerator generator) {
      if (string.IsNullOrWhiteSpace(projectDirectory)) {
        throw new ArgumentNullException("projectDirectory");
      }
      if (!Directory.Exists(projectDirectory)) {
        throw new DirectoryNotFoundException("Cannot find the specified directory " + projectDirectory + ".");
      }
      // The filter cache and open list are created only with a project, and they are only read on
      // paths that have one.
      if (project != null) {
        _project = project;
        _projectFilters = new Dictionary<string, object>();
        _filesToOpen = new List<string>();
      }
      _projectDirectory = projectDirectory;
      if (generator != null) {
        _templateGenerator = generator;
      }
      else {
        _templateGenerator = new TemplateGenerator();
      }
    }

    /// <summary>
    /// Looks up the full filter path in the cache first; only paths built by CreateFilter are ever
    /// found there.
    /// </summary>
    private VCFilter GetFilterGroup(string filter) {
      if (_projectFilters.ContainsKey(filter)) {
        return (VCFilter)_projectFilters[filter];
      }
      return CreateFilter(filter);
    }

    private VCFilter CreateFilter(string filter) {
      var vcProject = _project.Object as VCProject;
      VCFilter vcFilter = null;
      bool filterExists;
      string path = string.Empty;
      string name;

      // Walks the filter one segment at a time; for "Source/Gen", path becomes "Source" and then
      // "Source/Gen".
      var names = filter.Split('/');
      for (int index = 0; index < names.Length; index++) {
        filterExists = false;
        name = names[index];
        if (path == string.Empty) {
          path += name;
        }
        else {
          path += "/" + name;
        }

        // An existing project filter is matched by segment name alone and is not added to the
        // cache.
        foreach (VCFilter existingFilter in (System.Collections.IEnumerable)vcProject.Filters) {
          var existingName = existingFilter.Name;
          if (existingName.Equals(name)) {
            vcFilter = existingFilter;
            filterExists = true;
            break;
          }
        }

        if (!filterExists) {
          if (vcProject.CanAddFilter(name)) {
            // New filters are added to the project itself, and the cache key is the accumulated
            // path up to this segment.
            vcFilter = vcProject.AddFilter(name) as VCFilter;
            if (vcFilter == null) {
              throw new NullReferenceException(string.Format("Failed to add the filter."));
            }
            _projectFilters.Add(path, vcFilter);
          }
          else {
            throw new InvalidOperationException(string.Format("The filter cannot be added."));
          }
        }
      }
      // Returns the filter for the last segment, or null when the filter string has no segments.
      return vcFilter;
    }

    /// <summary>
    /// Returns null when the config has no descriptions, which GenerateFiles(config, infos) treats
    /// as nothing to do.
    /// </summary>
    private GenerateItemInfo[] GetItemInfos(string configDirectory, ProjectFileGeneratorConfig config) {
      GenerateItemInfo[] infos = null;

      int itemCount = config.FileDescriptionCount;
      if (itemCount > 0) {
        int index = 0;
        infos = new GenerateItemInfo[itemCount];
        foreach (var desc in config.FileDescriptions) {
          var info = new GenerateItemInfo();
          if (desc.SourceFile != null) {
            info.SourceFileName = desc.SourceFile;
            // Relative source names resolve against the config's folder; a config in C:\cfg with
            // SourceFile a.cpp gives C:\cfg\a.cpp.
            info.SourceFilePath = Path.Combine(configDirectory, desc.SourceFile);
          }

          // The target name is rendered, so it can depend on symbols, including those defined by
          // earlier descriptions in this loop.
          info.TargetFileName = _templateGenerator.RenderString(desc.TargetFile);
          if (desc.UseTempDirectory) {
            // With a rendered name src\Foo.cpp and project directory D:\Proj, the non-temp path is
            // D:\Proj\src\Foo.cpp.
            info.TargetFilePath = Path.Combine(Path.GetTempPath(), info.TargetFileName);
          }
          else {
            info.TargetFilePath = Path.Combine(_projectDirectory, info.TargetFileName);
          }
          if (desc.IsTargetFileSymbolDefined) {
            // Registers the rendered name as a symbol so later templates and target names can
            // refer to this file.
            _templateGenerator.AddSymbol(desc.TargetFileSymbol, info.TargetFileName);
            AddTargetFilePath(desc.TargetFileSymbol, info.TargetFilePath);
          }

          if (desc.ParentProjectItem != null) {
            info.ParentFileName = _templateGenerator.RenderString(desc.ParentProjectItem);
          }

          info.Description = desc;
          infos[index] = info;
          index++;
        }
      }

      return infos;
    }   

    private void GenerateFiles(GenerateItemInfo[] infos) {
      if (infos == null) {
        throw new ArgumentNullException("infos");
      }

      int index = 0;
      while (index < infos.Length) {
        var dirName = Path.GetDirectoryName(infos[index].TargetFilePath);
        // The directory is created before the empty-name check, so a description that renders to
        // an empty name still gets its folder.
        if (!Directory.Exists(dirName)) {
          Directory.CreateDirectory(dirName);
        }
        if (string.IsNullOrEmpty(infos[index].TargetFileName)) {
          index++;
          continue;
        }

        // Empty rendered names skip generation, which lets a symbol switch a file off.
        GenerateFile(infos[index]);
        index++;
      }
    }

    private void GenerateFilesUsingProjectInterface(GenerateItemInfo[] infos) {
      if (infos == null) {
        throw new ArgumentNullException("infos");
      }

      int index = 0;
      while (index < infos.Length) {
        ProjectItem item;
        VCFilter filter;
        VCFile file = null;
        string fileName = null;

        ProjectItems projectItems = _project.ProjectItems;
        var directory = Path.GetDirectoryName(infos[index].TargetFilePath);
        // Files in the temp directory are not placed under a project folder item; others go into
        // the item for their target directory.
        if (!infos[index].Description.UseTempDirectory && !string.IsNullOrEmpty(directory)) {
          var dir = ToolMethods.GetProjectItem(_project, directory, true);
          if (dir != null) {
            projectItems = dir.ProjectItems;
          }
        }

        if (string.IsNullOrEmpty(infos[index].TargetFileName)) {
          index++;
          continue;
        }
        // The file is written to disk before any project call because AddFromFile and AddFile take
        // an existing path.
        GenerateFile(infos[index]);

        // RenderOnly files stay on disk but never enter the project or the open list.
        if (infos[index].Description.RenderOnly) {
          index++;
          continue;
        }

        // A parent item, when found, takes precedence over the directory item chosen above.
        if (!string.IsNullOrEmpty(infos[index].ParentFileName)) {
          var parentItem = ToolMethods.GetProjectItem(_project, infos[index].ParentFileName, false);
          if (parentItem != null) {
            projectItems = parentItem.ProjectItems;
          }
        }

        if (string.IsNullOrEmpty(infos[index].Description.Filter)) {
          item = projectItems.AddFromFile(infos[index].TargetFilePath);
          fileName = item.Name;
        }
        else {
          // Filtered files go through the VC filter API, which is the only branch that yields a
          // VCFile.
          filter = GetFilterGroup(infos[index].Description.Filter);
          file = filter.AddFile(infos[index].TargetFilePath) as VCFile;
          fileName = file.Name;
        }

        // Per-configuration settings are therefore applied only to files added through a filter.
        if (file != null) {
          foreach (dynamic cfg in (System.Collections.IEnumerable)file.FileConfigurations) {
            string name = (string)cfg.Name;
            if (infos[index].Description.CheckExcludeFileFromBuild(name)) {
              cfg.ExcludedFromBuild = true;
            }
            // Only a non-default precompiled-header choice is written to each configuration's
            // tool.
            if (infos[index].Description.UsePrecompiledHeader != ProjectFileGeneratorConfig.PrecompiledHeaderValues.Use) {
              cfg.Tool.UsePrecompiledHeader = infos[index].Description.UsePrecompiledHeader.PchOption;
            }
          }
        }

        if (infos[index].Description.IsOpenFileFlagSet) {
          // The item's display name is stored, and later matching in
          // OpenProjectFilesInDefaultViewInternal is by that name.
          _filesToOpen.Add(fileName);
        }

        index++;
      }

      // The project is saved once, after all items are processed.
      _project.Save("");
    }

    private void GenerateFile(GenerateItemInfo info) {
      if (info.Description.IsCopyOnlyFlagSet) {
        // File.Copy without overwrite throws if the target already exists, while the render branch
        // overwrites it.
        System.IO.File.Copy(info.SourceFilePath, info.TargetFilePath);
      }
      else {
        var templateText = System.IO.File.ReadAllText(info.SourceFilePath);
        var targetText = _templateGenerator.RenderString(templateText);
        System.IO.File.WriteAllText(info.TargetFilePath, targetText);
      }
    }

    /// <summary>
    /// Depth-first search of the project tree that opens each pending file and removes its name
    /// from the list, so a duplicate name is opened only once.
    /// </summary>
    private void OpenProjectFilesInDefaultViewInternal(ProjectItems items) {
      if (_filesToOpen.Count > 0) {
        string name;
        foreach (ProjectItem item in items) {
          name = item.Name;
          if (_filesToOpen.Contains(name)) {
            Window view = item.Open(vsViewKind);
            if (view != null) {
              view.Visible = true;
            }

            _filesToOpen.Remove(name);
            if (_filesToOpen.Count == 0) {
              // The break ends only this level; the callers' loops continue, but each deeper call
              // returns at once when the list is empty.
              break;
            }
          }
          OpenProjectFilesInDefaultViewInternal(item.ProjectItems);
        }
      }
    }
  }
}
