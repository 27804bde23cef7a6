/*
 * Holds two ints, IdEmpresa and IdUsuario, on a BasicBO subclass. Each setter skips equal values;
 * otherwise it stores the new value and then calls OnFieldChanged with the matching EntityFieldID.
 */
using System.Xml.Serialization;
using System.Data.Linq.Mapping;
using System.Runtime.ConstrainedExecution;

namespace Domain.ContabilidadeGerencial {
    public class PermissaoDeAcessoAEmpresaBO : BasicBO {

        #region private fields

        
        int idEmpresa;
        
        int idUsuario;
        
        #endregion
        
        #region public Properties

        public int IdEmpresa {
            get {
                return this.idEmpresa;
            }
            set {
                // Fields start at 0, so an initial IdEmpresa = 0 returns here and never reaches
                // OnFieldChanged. Any different value is reported once per change.
                if ((this.idEmpresa == value)) {
                    return;
                }
                this.idEmpresa = value;
                this.OnFieldChanged(EntityFieldID.IdEmpresa);
            }
        }
        
        public int IdUsuario {
            get {
                return this.idUsuario;
            }
            set {
                if ((this.idUsuario == value)) {
                    return;
                }
                this.idUsuario = value;
                this.OnFieldChanged(EntityFieldID.IdUsuario);
            }
        }
        #endregion

    }
}
