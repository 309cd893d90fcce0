/*
 * Finds the project that commands should act on: the first of the solution's active projects, or
 * else the project that holds the active document. UnexpectedActiveProjectsCountException is
 * thrown when neither exists.
 */
using System;
using EnvDTE;

namespace DevExpress.Projects.SyriVio
{
    internal class ProjectResolver
    {
        public static Project GetCurrentProject(DTE dte)
        {
            Project project = TryGetFromActiveSolutionCollection(dte);
            if (project == null)
            {
                project = GetDefaultProject(dte);
            }
            if (project == null)
            {
                throw new UnexpectedActiveProjectsCountException();
            }
            return project;
        }

        static Project TryGetFromActiveSolutionCollection(DTE dte)
        {
            Array activeProjects = null;
            // Any exception from reading ActiveSolutionProjects is treated the same as having no
            // active project.
            try
            {
                activeProjects = dte.ActiveSolutionProjects as Array;
            }
            catch
            {
            }
            if (activeProjects == null || activeProjects.Length == 0)
            {
                return null;
            }

            // When several projects are active, only the first is used.
            return activeProjects.GetValue(0) as Project;
        }

        static Project GetDefaultProject(DTE dte)
        {
            if (dte.ActiveDocument == null)
            {
                return null;
            }

            var projectItem = dte.ActiveDocument.ProjectItem;
            if (projectItem == null)
            {
                return null;
            }

            Project res = null;
            // A failure reading ContainingProject is swallowed, so the caller falls through to the
            // no-project exception.
            try
            {
                res = projectItem.ContainingProject;
            }
            catch
            {
            }
            return res;
        }
    }
}
