/*
 * Turns fueling records from two external feeds into AbastecimentoDeCombustivelBO objects by
 * matching each record's external codes against repository data. Both Build overloads read the
 * session user once and load fuel stock items, active fixed assets and storage locations into
 * in-memory lookups. They then walk the records in time order and build one BO for each record
 * whose references all resolve. The fuelings overload collects every failure and throws once after
 * the loop, so one bad record fails the whole batch. The envelope overload instead writes a status
 * for each record into the envelope's payload and skips records it cannot resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CTASmartClient;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.Imobilizado;
using Domain.Nuntec;
using Domain.interfaces;
using Infra.TypeExtension;

namespace Domain.Frota
{
    public class AbastecimentoDeCombustivelBuilder
    {
        /// <summary>
        /// Every built BO is handed this same repository through its Repositorio property.
        /// </summary>
        private readonly IRepositorio repositorio;

        public AbastecimentoDeCombustivelBuilder(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Returns an empty list before any repository query when there are no items. Each item's
        /// problems go into their own buffer, so all of an item's missing references are reported,
        /// not just the first.
        /// </summary>
        public List<AbastecimentoDeCombustivelBO> Build(fuelings fuelings)
        {
            var abastecimentos = new List<AbastecimentoDeCombustivelBO>();

            var mensagemDeErro = new StringBuilder();
            if (fuelings.Itens == null || !fuelings.Itens.Any()) { return abastecimentos; }
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

            // A lookup allows several stock items to share a Nuntec code, and the first one is
            // used. The dictionaries below throw ArgumentException if two filtered entries share a
            // Nuntec code.
            var itensDeEstoque = repositorio.ItensDeEstoque.Lista().Where(i => i.InfoCombustivel != null && i.InfoCombustivel.CodigoNuntec.HasValue).ToLookup(i => i.InfoCombustivel.CodigoNuntec.Value);
            var itensDoImobilizado = repositorio.ItensDoImobilizado.ListaItensAtivos().Where(i => i.CodigoNuntec.HasValue).ToDictionary(i => i.CodigoNuntec);
            var locaisDeArmazenagem = repositorio.LocaisDeArmazenagem.ListaLocais().Where(l => l.CodigoNuntec.HasValue).ToDictionary(l => l.CodigoNuntec);
            var operacoesAgricolas = repositorio.OperacoesAgricolas.Lista().Where(o => o.CodigoNuntec.HasValue).ToDictionary(o => o.CodigoNuntec);
            foreach (var fueling in fuelings.Itens.OrderBy(f => f.StartAt))
            {
                var erroDeImportacao = new StringBuilder();
                // The agricultural year is queried from the repository once per item, using the
                // date part of StartAt.
                var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(fueling.StartAt.Date);
                if (anoAgricola == null)
                {
                    erroDeImportacao.AppendLine(string.Format("Fueling id {0}: Ano exercício relativo a {1:dd/MM/yyyy} não cadastrado", fueling.Id, fueling.StartAt.Date));
                }
                var itemDeEstoque = itensDeEstoque.Contains(fueling.Pointing.FuelId.ToInt()) ? itensDeEstoque[fueling.Pointing.FuelId.ToInt()].FirstOrDefault() : null;
                if (itemDeEstoque == null)
                {
                    erroDeImportacao.AppendLine(string.Format("Fueling id {0}: Item de estoque relacionado ao código Nuntec {1} não cadastrado", fueling.Id, fueling.Pointing.FuelId));
                }
                var itemDeImobilizado = itensDoImobilizado.ContainsKey(fueling.VehicleId) ? itensDoImobilizado[fueling.VehicleId] : null;
                if (itemDeImobilizado == null)
                {
                    erroDeImportacao.AppendLine(string.Format("Fueling id {0}: Veículo/máquina relacionado ao código Nuntec {1} não cadastrado", fueling.Id, fueling.VehicleId));
                }
                var localDeArmazenagem = locaisDeArmazenagem.ContainsKey(fueling.Station) ? locaisDeArmazenagem[fueling.Station] : null;
                if (localDeArmazenagem == null)
                {
                    erroDeImportacao.AppendLine(string.Format("Fueling id {0}: Local de armazenagem relacionado ao código Nuntec {1} não cadastrado", fueling.Id, fueling.Station));
                }
                // An OperationId of zero or less means the fueling has no operation, so IdOperacao
                // stays null and no error is raised. Only a positive id with no match is an error.
                var operacaoAgricola = fueling.OperationId > 0 && operacoesAgricolas.ContainsKey(fueling.OperationId) ? operacoesAgricolas[fueling.OperationId] : null;
                if (fueling.OperationId > 0 && operacaoAgricola == null)
                {
                    erroDeImportacao.AppendLine(string.Format("Fueling id {0}: Operação relacionada ao código Nuntec {1} não cadastrado", fueling.Id, fueling.OperationId));
                }

                // Skipping here means that anoAgricola, itemDeEstoque, itemDeImobilizado and
                // localDeArmazenagem are all non-null when the BO below dereferences them.
                if (erroDeImportacao.Length > 0)
                {
                    mensagemDeErro.Append(erroDeImportacao);
                    continue;
                }
                // The hourmeter is used when it is positive; otherwise the odometer is used, and
                // the int cast truncates (1523.7 becomes 1523). The quantity is the negated
                // amount, so 50 becomes -50.
                var abastecimento = new AbastecimentoDeCombustivelBO()
                {
                    DataEHora = fueling.StartAt,
                    DataReferencia = fueling.StartAt.Date,
                    HorimetroOdometro = (int)(fueling.Hourmeter > 0 ? fueling.Hourmeter : fueling.Odometer),
                    IdAnoAgricola = anoAgricola.Id,
                    IdItemDeEstoque = itemDeEstoque.Id,
                    IdItemDeImobilizado = itemDeImobilizado.Id,
                    IdLocalDeArmazenagem = localDeArmazenagem.Id,
                    IdOperacao = operacaoAgricola == null ? (int?)null : operacaoAgricola.Id,
                    IdOrigem = fueling.Id,
                    IdUsuario = usuario.Id,
                    Origem = "Nuntec",
                    Quantidade = -fueling.Pointing.Amount,
                    Repositorio = repositorio
                };

                abastecimentos.Add(abastecimento);
            }

            // The exception is raised after every item has been checked, so the message lists all
            // failures and the list built so far is discarded.
            if (mensagemDeErro.Length > 0)
            {
                throw new Exception(mensagemDeErro.ToString());
            }
            return abastecimentos;
        }

        /// <summary>
        /// Records without DataFim are skipped and get no status entry. Every other record gets
        /// exactly one status in AbastecimentosPayload: PENDENTE with a reason at the first failed
        /// check, or SUCESSO. Only the successful records are returned, and nothing is thrown for
        /// unresolved ones.
        /// </summary>
        public List<AbastecimentoDeCombustivelBO> Build(AbastecimentosEnvelopeDTO abastecimentosEnvelope)
        {
            var abastecimentos = new List<AbastecimentoDeCombustivelBO>();
            if (abastecimentosEnvelope.AbastecimentosResponse.Abastecimentos == null || !abastecimentosEnvelope.AbastecimentosResponse.Abastecimentos.Any()) { return abastecimentos; }
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

            var itensDeEstoque = repositorio.ItensDeEstoque.Lista().Where(i => i.InfoCombustivel != null && i.InfoCombustivel.CodigoNuntec.HasValue).ToLookup(i => i.InfoCombustivel.CodigoNuntec.Value);
            // Unlike the Nuntec overload, assets and locations are keyed by their repository Id
            // and filtered by whether they consume or store fuel. Vehicle and station codes from
            // this feed are therefore matched against internal ids, while fuel is still matched by
            // Nuntec code.
            var itensDoImobilizado = repositorio.ItensDoImobilizado.ListaItensAtivos().Where(i => i.ConsomeCombustivel).ToDictionary(i => i.Id);
            var locaisDeArmazenagem = repositorio.LocaisDeArmazenagem.ListaLocais().Where(l => l.ArmazenaCombustivel).ToDictionary(l => l.Id);
            var operadores = repositorio.Operadores.ListaOperadores().ToDictionary(o => o.Id);
            foreach (var abastecimento in abastecimentosEnvelope.AbastecimentosResponse.Abastecimentos.Where(a => a.DataFim != null).OrderBy(a => a.DataFim.ToDate().Value))
            {
                var status = new AbastecimentoStatusDTO { Id = abastecimento.Id };
                // The status is added to the payload before any check, so a later change to Status
                // or MotivoErro shows up there. AbastecimentosPayload.Abastecimentos must already
                // be a non-null list.
                abastecimentosEnvelope.AbastecimentosPayload.Abastecimentos.Add(status);
                var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(abastecimento.DataFim.ToDate().Value);
                if (anoAgricola == null)
                {
                    status.Status = "PENDENTE";
                    status.MotivoErro = "Abastecimento id " + abastecimento.Id + ": Ano exercício relativo a " + abastecimento.DataFim + " não cadastrado";
                    continue;
                }
                var itemDeEstoque = itensDeEstoque.Contains(abastecimento.Combustivel.Id.ToInt()) ? itensDeEstoque[abastecimento.Combustivel.Id.ToInt()].FirstOrDefault() : null;
                if (itemDeEstoque == null)
                {
                    status.Status = "PENDENTE";
                    status.MotivoErro = "Abastecimento id " + abastecimento.Id + ": Item de estoque relacionado ao código CTA " + abastecimento.Combustivel.Id + " não cadastrado";
                    continue;
                }
                var itemDeImobilizado = itensDoImobilizado.ContainsKey(abastecimento.Veiculo.Codigo.ToInt()) ? itensDoImobilizado[abastecimento.Veiculo.Codigo.ToInt()] : null;
                if (itemDeImobilizado == null)
                {
                    status.Status = "PENDENTE";
                    status.MotivoErro = "Abastecimento id " + abastecimento.Id + ": Veículo/máquina relacionado ao código CTA " + abastecimento.Veiculo.Codigo + " não cadastrado";
                    continue;
                }
                var localDeArmazenagem = locaisDeArmazenagem.ContainsKey(abastecimento.Posto.Codigo.ToInt()) ? locaisDeArmazenagem[abastecimento.Posto.Codigo.ToInt()] : null;
                if (localDeArmazenagem == null)
                {
                    status.Status = "PENDENTE";
                    status.MotivoErro = "Abastecimento id " + abastecimento.Id + ": Local de armazenagem relacionado ao código CTA " + abastecimento.Posto.Codigo + " não cadastrado";
                    continue;
                }
                // The driver is optional: an unknown driver code leaves IdOperador null and does
                // not mark the record pending.
                var operador = operadores.ContainsKey(abastecimento.Motorista.Codigo.ToInt()) ? operadores[abastecimento.Motorista.Codigo.ToInt()] : null;

                // DataEHora joins DataFim and HoraFim and parses them with the format dd/MM/yyyy
                // HH:mm. Horimetro is used unless it is blank, in which case Odometro is used.
                // Volume stays positive here, whereas the Nuntec overload negates its amount.
                // IdOrigem comes from Sequencial, not from the record Id.
                var abastecimentoDeCombustivelBO = new AbastecimentoDeCombustivelBO()
                {
                    DataEHora = (abastecimento.DataFim + " " + abastecimento.HoraFim).ToDateTime("dd/MM/yyyy HH:mm").Value,
                    DataReferencia = abastecimento.DataFim.ToDate().Value.Date,
                    HorimetroOdometro = string.IsNullOrWhiteSpace(abastecimento.Horimetro) ? abastecimento.Odometro.ToDecimal() : abastecimento.Horimetro.ToDecimal(),
                    IdAnoAgricola = anoAgricola.Id,
                    IdItemDeEstoque = itemDeEstoque.Id,
                    IdItemDeImobilizado = itemDeImobilizado.Id,
                    IdLocalDeArmazenagem = localDeArmazenagem.Id,
                    IdOperador = operador == null ? (int?)null : operador.Id,
                    IdOrigem = abastecimento.Sequencial.ToInt(),
                    IdUsuario = usuario.Id,
                    Origem = "CTASmart",
                    Quantidade = abastecimento.Volume.ToDecimal(),
                    Repositorio = repositorio
                };

                abastecimentos.Add(abastecimentoDeCombustivelBO);
                // SUCESSO is set only after the BO is in the result list, so every record marked
                // successful is among the returned BOs.
                status.Status = "SUCESSO";
            }

            return abastecimentos;
        }
    }
}
