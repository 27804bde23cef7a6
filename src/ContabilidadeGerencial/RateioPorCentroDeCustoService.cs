/*
 * Turns each origin amount into one balanced accounting entry that spreads the amount over a fixed
 * set of target cost centres. The split follows one of three methods: the centres' capacity, their
 * quantity produced, or a percentage given per centre. Executa loads and checks the targets,
 * computes the capacity and production totals once for all origins, then calls contabiliza per
 * origin and validates each entry. contabiliza can create and save the farm year on the first
 * origin and writes its id back into the command, so later origins reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.interfaces;
using DataTransfer;
using Domain.service;

namespace Domain.ContabilidadeGerencial
{
    public class RateioPorCentroDeCustoService : BasicService
    {
        public RateioPorCentroDeCustoService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public List<LancamentoContabilBO> Executa(RateioPorCentroDeCustoDTO comando)
        {
            List<LancamentoContabilBO> lctos = new List<LancamentoContabilBO>();

            repositorio.CentrosDeCustos.CriaPool();
            // A count mismatch means at least one target id was not found, and the whole run stops
            // before any entry is built.
            var destinos = repositorio.CentrosDeCustos.Lista(comando.IdsCentrosDeCustosDeDestino);
            if (destinos.Count != comando.IdsCentrosDeCustosDeDestino.Count)
            {
                throw new Exception("Um ou mais centros de custos de destino não foram encontrados!");
            }
            // Both totals are always computed, but a zero total is rejected only for the method
            // that divides by it.
            decimal capacidadeTotal = calculaCapacidadeTotal(destinos);
            if (comando.Metodo == "Capacidade" && capacidadeTotal == 0)
            {
                throw new Exception("Não foi possível calcular a capacidade total!");
            }
            decimal producaoTotal = calculaProducaoTotal(destinos);
            if (comando.Metodo == "Produção" && producaoTotal == 0)
            {
                throw new Exception("Não foi possível calcular a produção total!");
            }
            // Entries are built in origin order, which matters because the first contabiliza call
            // may set comando.IdAnoAgricola.
            foreach (var origem in comando.Origens)
            {
                var lcto = contabiliza(comando, origem, destinos, capacidadeTotal, producaoTotal);
                lcto.Repositorio = repositorio;
                lcto.Valida();
                lctos.Add(lcto);
            }
            return lctos;
        }

        private decimal calculaCapacidadeTotal(IEnumerable<CentroDeCustoBO> destinos)
        {
            try
            {
                // Centres with no capacity are left out, and any exception while summing, such as
                // a decimal overflow, yields 0, which Executa then rejects for the capacity
                // method.
                return destinos.Where(d => d.Capacidade.HasValue).Sum(d => d.Capacidade.Value);
            }
            catch (Exception)
            {
                return 0.0M;
            }
        }

        private decimal calculaProducaoTotal(IEnumerable<CentroDeCustoBO> destinos)
        {
            try
            {
                // Works like the capacity total; a failure becomes 0 and is rejected only when
                // Metodo is "Produção".
                return destinos.Where(d => d.QuantidadeProduzida.HasValue).Sum(d => d.QuantidadeProduzida.Value);
            }
            catch (Exception)
            {
                return 0.0M;
            }
        }

        private LancamentoContabilBO contabiliza(RateioPorCentroDeCustoDTO comando, RateioPorCentroDeCustoDTO.Origem origem, IEnumerable<CentroDeCustoBO> destinos, decimal capacidadeTotal, decimal producaoTotal)
        {
            //Ano agricola
            if (comando.IdAnoAgricola == 0)
            {
                // Runs only while the command has no year id. A year returned with Id 0 is saved
                // and submitted, the cache is cleared, and the Id read afterwards is stored in the
                // command.
                AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.ConsultaOuCriaAno(comando.DataReferencia);
                if(anoAgricola.Id == 0)
                {
                    repositorio.AnosAgricolas.SalvaAno(anoAgricola);
                    repositorio.SubmitChanges();
                    repositorio.AnosAgricolas.LimpaCache();
                }
                comando.IdAnoAgricola = anoAgricola.Id;
            }

            LancamentoContabilBO lcto = new LancamentoContabilBO()
            {
                DataReferencia = comando.DataReferencia,
                Historico = "Rateio",
                IdAnoAgricola = comando.IdAnoAgricola,
                IdEmpresa = origem.IdEmpresa,
                Origem = "Rateio",
                Valor = Math.Abs(origem.ValorARatear),
                Repositorio = repositorio
            };

            //Partida origem -> C/R/E ou D
            CentroDeCustoBO centroDeCustoOrigem = repositorio.CentrosDeCustos.Consulta(origem.IdCentroDeCusto);
            if(centroDeCustoOrigem == null)
            {
                throw new Exception($"Centro de custos {origem.IdCentroDeCusto} não encontrado!");
            }
            // A positive amount is credited to the origin and a negative one is debited as its
            // absolute value; the target legs take the opposite side.
            var partida = new LancamentoContabilBO.Partida()
            {
                IdCentroDeCustos = origem.IdCentroDeCusto,
                IdContaContabil = origem.IdConta,
                IdUnidadeDeNegocios = centroDeCustoOrigem.IdUnidade,
                ValorCredito = origem.ValorARatear > 0 ? origem.ValorARatear : (decimal?)null,
                ValorDebito = origem.ValorARatear < 0 ? -origem.ValorARatear : (decimal?)null
            };
            lcto.AdicionaPartida(partida);

            foreach (var destino in destinos)
            {
                partida = new LancamentoContabilBO.Partida()
                {
                    IdCentroDeCustos = destino.Id,
                    IdContaContabil = origem.IdConta,
                    IdUnidadeDeNegocios = destino.IdUnidade
                };

                decimal proporcao;
                switch (comando.Metodo)
                {
                    case "Capacidade":
                        // Targets with no capacity, or a capacity of zero, get no leg at all,
                        // because continue skips AdicionaPartida.
                        if (!destino.Capacidade.HasValue) continue;
                        if (destino.Capacidade.Value == 0) continue;
                        // Example: 900 over capacities of 100 and 200 gives a total of 300 and a
                        // proportion of 3, so the debits are 300.00 and 600.00; a negative
                        // proportion credits the same sums instead.
                        proporcao = origem.ValorARatear / capacidadeTotal;
                        partida.ValorDebito = proporcao > 0 ? (decimal?)Decimal.Round(proporcao * destino.Capacidade.Value, 2) : (decimal?)null;
                        partida.ValorCredito = proporcao < 0 ? (decimal?)Decimal.Round(-proporcao * destino.Capacidade.Value, 2) : (decimal?)null;
                        break;
                    case "Produção":
                        if (!destino.QuantidadeProduzida.HasValue) continue;
                        if (destino.QuantidadeProduzida.Value == 0) continue;
                        // Same scheme as capacity, weighted by quantity produced and divided by
                        // the production total checked in Executa.
                        proporcao = origem.ValorARatear / producaoTotal;
                        partida.ValorDebito = proporcao > 0 ? (decimal?)Decimal.Round(proporcao * destino.QuantidadeProduzida.Value, 2) : (decimal?)null;
                        partida.ValorCredito = proporcao < 0 ? (decimal?)Decimal.Round(-proporcao * destino.QuantidadeProduzida.Value, 2) : (decimal?)null;
                        break;
                    case "Percentagem":
                        // A target missing from Percentagens counts as 0% and is skipped. Example:
                        // 1000 at 25 gives a debit of 250.00.
                        decimal percentagem = comando.Percentagens.ContainsKey(destino.Id) ? comando.Percentagens[destino.Id] : 0;
                        if (percentagem == 0) continue;
                        partida.ValorDebito = origem.ValorARatear > 0 ? (decimal?)Math.Round((origem.ValorARatear * percentagem) / 100, 2) : null;
                        partida.ValorCredito = origem.ValorARatear < 0 ? (decimal?)Math.Round((-origem.ValorARatear * percentagem) / 100, 2) : null;
                        break;
                }
                lcto.AdicionaPartida(partida);
            }

            // Rounding each share to cents can leave the legs a few cents away from the total,
            // which is why the absolute total is passed to the adjustment step for the side that
            // was split.
            if (origem.ValorARatear > 0)
                lcto.AjustaDebitos(lcto.Valor.Value);
            else
                lcto.AjustaCreditos(lcto.Valor.Value);

            // Zero legs are removed only after the adjustment, and the entry is validated
            // afterwards in Executa.
            lcto.RemovePartidasZeradas();
            return lcto;
        }
    }
}
