/*
 * Base for actions that run against a DocumentWorkspace given at construction; subclasses
 * implement PerformAction with untyped arguments.
 */
namespace Interact.Design
{
    public abstract class WorkspaceAction
    {
        private DocumentWorkspace workspace;
        protected DocumentWorkspace Workspace
        {
            get { return workspace; }
        }

        public WorkspaceAction(DocumentWorkspace workspace)
        {
            this.workspace = workspace;     
        }

        public abstract void PerformAction(params object[] parameters);
    }
}
