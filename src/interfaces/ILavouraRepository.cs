/*
 * Declares storage for LavouraBO records, read by id lists or by the cost-centre ids they are
 * linked to, and saved one at a time or as a sequence.
 */
using Domain.PlanejamentoAgricola;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILavouraRepository
    {
        void CriaPool();
        List<LavouraBO> ListaLavouras(IEnumerable<int> idsLavouras);
        List<LavouraBO> ListaLavourasDosCentrosDeCustos(IEnumerable<int> idsCentrosDeCustos);
        LavouraBO Consulta(int idLavoura);
        LavouraBO ConsultaLavouraPeloCentroDeCustos(int idCentroDeCustos);
        void Salva(LavouraBO lavoura);
        void Salva(IEnumerable<LavouraBO> lavouras);
    }
}
