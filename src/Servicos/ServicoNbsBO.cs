/*
 * Holds one service code record that reports each real edit by calling Changed with the matching
 * Cp key. The setters return early on an equal value, so assigning the same value twice reports
 * nothing. The tax situation and tax class are kept as nullable ids. The matching objects are
 * loaded through repositorio on first read and cached until their id changes. Atualiza copies a
 * DTO through these same setters, so only the fields that differ raise notifications.
 */
using DataTransfer;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;

namespace Domain.Servicos
{
    public class ServicoNbsBO : BasicBO
    {

        #region Campos (privados)

        private int? idSituacaoTributaria;
        private int? idClasseTributaria;
        /// <summary>
        /// These caches are filled by the SituacaoTributaria and ClasseTributaria getters and
        /// cleared by the id setters.
        /// </summary>
        private Domain.Vendas.SituacaoTributariaBO situacaoTributaria;
        private Domain.Vendas.ClasseTributariaBO classeTributaria;

        private string codigo;
        private string nome;
        private string indOp;
        private int? idServicoISS;
        #endregion
        #region Propriedades (informativas)

        public string Codigo
        {
            get => codigo; set
            {
                if (codigo == value)
                    return;
                codigo = value;
                Changed(Cp.Codigo);
            }
        }
        public string Nome
        {
            get => nome; set
            {
                if (nome == value)
                    return;
                nome = value;
                Changed(Cp.Nome);
            }
        }
        public string IndOp
        {
            get => indOp; set
            {
                if (indOp == value)
                    return;
                indOp = value;
                Changed(Cp.IndOp);
            }
        }

        public int? IdSituacaoTributaria
        {
            get { return idSituacaoTributaria; }
            set
            {
                if (idSituacaoTributaria != value)
                {
                    // Both the object key and the id key are reported. The cache is then dropped
                    // so the next read of SituacaoTributaria loads the object for the new id.
                    idSituacaoTributaria = value;
                    Changed(Cp.SituacaoTributaria);
                    Changed(Cp.IdSituacaoTributaria);
                    situacaoTributaria = null;
                }
            }
        }

        public int? IdClasseTributaria
        {
            get { return idClasseTributaria; }
            set
            {
                if (idClasseTributaria != value)
                {
                    idClasseTributaria = value;
                    Changed(Cp.ClasseTributaria);
                    Changed(Cp.IdClasseTributaria);
                    // Dropping the cache here means a stale class object is never returned after
                    // the id changes.
                    classeTributaria = null;
                }
            }
        }

        public int? IdServicoISS
        {
            get { return idServicoISS; }
            set
            {
                if (idServicoISS != value)
                {
                    // Unlike the other two ids, this one has no cached object to clear.
                    idServicoISS = value;
                    Changed(Cp.IdServicoISS);
                }
            }
        }

        public Domain.Vendas.SituacaoTributariaBO SituacaoTributaria
        {
            get
            {
                if (situacaoTributaria != null)
                    return situacaoTributaria;
                // With no id the getter returns null without touching the repository. With id 7
                // and no matching row, it throws an exception naming 7.
                if (!idSituacaoTributaria.HasValue)
                    return null;
                situacaoTributaria = repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(idSituacaoTributaria.GetValueOrDefault());
                if (situacaoTributaria == null)
                    throw new Exception(String.Format("Situacao tributária {0} não encontrada!", idSituacaoTributaria));
                // The loaded object keeps its own repository when it has one, and only borrows
                // this one otherwise.
                situacaoTributaria.Repositorio = situacaoTributaria.Repositorio ?? repositorio;
                return situacaoTributaria;
            }
        }

        public Domain.Vendas.ClasseTributariaBO ClasseTributaria
        {
            get
            {
                if (classeTributaria != null)
                    return classeTributaria;
                if (!idClasseTributaria.HasValue)
                    return null;
                // This follows the same lazy load as SituacaoTributaria: cache first, then null
                // when there is no id, then a lookup that throws if nothing is found.
                classeTributaria = repositorio.ClassesTributarias.ConsultaClasseTributaria(idClasseTributaria.GetValueOrDefault());
                if (classeTributaria == null)
                    throw new Exception(String.Format("Classe tributária {0} não encontrada!", idClasseTributaria));
                classeTributaria.Repositorio = classeTributaria.Repositorio ?? repositorio;
                return classeTributaria;
            }

        }

        public void Atualiza(ServicoNbsDTO servicoDTO)
        {
            this.Id = servicoDTO.Id;
            this.TimeStamp = servicoDTO.TimeStamp;
            this.Codigo = servicoDTO.Codigo;
            this.Nome = servicoDTO.Nome;
            this.IndOp = servicoDTO.IndOp;
            // A null nested DTO gives a null id. If the previous id was set, the setter clears the
            // cached object.
            this.IdSituacaoTributaria = servicoDTO.SituacaoTributaria?.Id;
            this.IdClasseTributaria = servicoDTO.ClasseTributaria?.Id;

        }
        #endregion
    }
}
